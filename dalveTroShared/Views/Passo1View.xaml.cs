/*
 * Builds a page of three panels (gridplano1 to gridplano3) where picking one highlights it and
 * dims the other two. Each of Plano1, Plano2 and Plano3 paints its own panel white with black
 * text. It lets that panel fill and expand while centring the other two. It then calls the
 * matching Inverse methods, which repaint the other two panels with background #494a5a and white
 * text. Only the selecting handlers change VerticalOptions; the Inverse methods change colours
 * alone. Each time the page appears it also sends a "ChangeToolbar" message with false through the
 * toolkit's MessagingService.
 */
using System;
using dalveTro.Shared.ViewModels;
using FormsToolkit;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dalveTro.Shared.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Passo1View : ContentPage
    {
        public Passo1View()
        {
            // InitializeComponent must run first so that the named grids, stacks and labels used
            // by the handlers are assigned; before it they are null.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The message is sent on every appearance, not once at construction, so returning to
            // this page sends it again.
            MessagingService.Current.SendMessage("ChangeToolbar", false);
        }

        //EXEMPLO PLANO 1 ESTILO TESTE/////////////////////
        async void Plano1(object sender, EventArgs args)
               {
            // Colours are set one element at a time because each stack and label has its own
            // background set by the Inverse methods; recolouring only the grid would leave the
            // children in the inverse colour.
            gridplano1.BackgroundColor = Color.White;
            // All three VerticalOptions are set here, not just the selected one, to clear the
            // FillAndExpand left by an earlier selection; for example, after Plano2 and then
            // Plano1, gridplano2 goes back to Center.
            gridplano1.VerticalOptions = LayoutOptions.FillAndExpand;
            gridplano2.VerticalOptions = LayoutOptions.Center;
            gridplano3.VerticalOptions = LayoutOptions.Center;
            stack2plano1.BackgroundColor = Color.White;
            stack3plano1.BackgroundColor = Color.White;
            label2plano1.BackgroundColor = Color.White;
            label3plano1.BackgroundColor = Color.White;
            label4plano1.BackgroundColor = Color.White;

            label2plano1.TextColor = Color.Black;
            label3plano1.TextColor = Color.Black;
            label4plano1.TextColor = Color.Black;

            // The other two panels are reset afterwards, and the selected panel is not passed to
            // an Inverse method, so it stays highlighted.
            Plano2Inverse();
            Plano3Inverse();
        }

        //EXEMPLO PLANO 2 ESTILO TESTE/////////////////////
        async void Plano2(object sender, EventArgs args)
        {
            gridplano2.BackgroundColor = Color.White;
            gridplano1.VerticalOptions = LayoutOptions.Center;
            gridplano2.VerticalOptions = LayoutOptions.FillAndExpand;
            gridplano3.VerticalOptions = LayoutOptions.Center;

            stack2plano2.BackgroundColor = Color.White;
            stack3plano2.BackgroundColor = Color.White;
            label2plano2.BackgroundColor = Color.White;
            label3plano2.BackgroundColor = Color.White;
            label4plano2.BackgroundColor = Color.White;

            label2plano2.TextColor = Color.Black;
            label3plano2.TextColor = Color.Black;
            label4plano2.TextColor = Color.Black;

            Plano1Inverse();
            Plano3Inverse();
        }

        //EXEMPLO PLANO 3 ESTILO TESTE/////////////////////
        async void Plano3(object sender, EventArgs args)
        {
            gridplano3.BackgroundColor = Color.White;
            gridplano1.VerticalOptions = LayoutOptions.Center;
            gridplano2.VerticalOptions = LayoutOptions.Center;
            gridplano3.VerticalOptions = LayoutOptions.FillAndExpand;

            stack2plano3.BackgroundColor = Color.White;
            stack3plano3.BackgroundColor = Color.White;
            label2plano3.BackgroundColor = Color.White;
            label3plano3.BackgroundColor = Color.White;
            // Panel 3 uses label5plano3 and label6plano3 rather than a label4. Plano3Inverse lists
            // the same labels, so any label added to one list must be added to the other, or it
            // keeps its old colours.
            label5plano3.BackgroundColor = Color.White;
            label6plano3.BackgroundColor = Color.White;

            label2plano3.TextColor = Color.Black;
            label3plano3.TextColor = Color.Black;
            label5plano3.TextColor = Color.Black;
            label6plano3.TextColor = Color.Black;

            Plano1Inverse();
            Plano2Inverse();
        }

        /// <summary>
        /// Each Inverse method covers the same elements as its matching selector and leaves
        /// VerticalOptions alone, so it cannot reset a panel's layout.
        /// </summary>
        async void Plano1Inverse()
        {
            gridplano1.BackgroundColor = Color.FromHex("#494a5a");
            stack2plano1.BackgroundColor = Color.FromHex("#494a5a");
            stack3plano1.BackgroundColor = Color.FromHex("#494a5a");
            label2plano1.BackgroundColor = Color.FromHex("#494a5a");
            label3plano1.BackgroundColor = Color.FromHex("#494a5a");
            label4plano1.BackgroundColor = Color.FromHex("#494a5a");

            label2plano1.TextColor = Color.White;
            label3plano1.TextColor = Color.White;
            label4plano1.TextColor = Color.White;
        }

        async void Plano2Inverse()
        {
            gridplano2.BackgroundColor = Color.FromHex("#494a5a");
            stack2plano2.BackgroundColor = Color.FromHex("#494a5a");
            stack3plano2.BackgroundColor = Color.FromHex("#494a5a");
            label2plano2.BackgroundColor = Color.FromHex("#494a5a");
            label3plano2.BackgroundColor = Color.FromHex("#494a5a");
            label4plano2.BackgroundColor = Color.FromHex("#494a5a");

            label2plano2.TextColor = Color.White;
            label3plano2.TextColor = Color.White;
            label4plano2.TextColor = Color.White;
        }

        async void Plano3Inverse()
        {
            gridplano3.BackgroundColor = Color.FromHex("#494a5a");
            stack2plano3.BackgroundColor = Color.FromHex("#494a5a");
            stack3plano3.BackgroundColor = Color.FromHex("#494a5a");
            label2plano3.BackgroundColor = Color.FromHex("#494a5a");
            label3plano3.BackgroundColor = Color.FromHex("#494a5a");
            label5plano3.BackgroundColor = Color.FromHex("#494a5a");
            label6plano3.BackgroundColor = Color.FromHex("#494a5a");

            // The text turns white so it stays readable on the #494a5a background set above.
            label2plano3.TextColor = Color.White;
            label3plano3.TextColor = Color.White;
            label5plano3.TextColor = Color.White;
            label6plano3.TextColor = Color.White;
        }

    }
}
