/*
 * Code-behind for a video search page. Each text change in the search field either empties the
 * list, when the text is empty, or runs the PesquisarViewModel search command and binds the list
 * to its Videos. Selecting a video runs the view model's open command, then clears the selection.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dalveTro.Domain.Entities;
using dalveTro.Shared.ViewModels;

namespace dalveTro.Shared.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PesquisarView : ContentPage
    {
         public PesquisarView()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Focusing the search field on every appearance lets the user type at once.
            Buscar.Focus();
        }
        async void Pesquisar(object sender, EventArgs e)
        {
            var args = e as TextChangedEventArgs;

            // Empty text clears the list instead of running a search.
            if(args.NewTextValue == "")
            {
                lista.BeginRefresh();
                lista.ItemsSource = null;
                lista.EndRefresh();
            }else if(args.NewTextValue != args.OldTextValue)
            {
                var viewModel = (PesquisarViewModel)BindingContext;
                lista.BeginRefresh();
                viewModel.PesquisarCommand.Execute(args.NewTextValue);
                // The search goes on after Execute returns; the list's TwoWay binding to Videos shows
                // its results once they are set.
                lista.ItemsSource = viewModel.Videos;
                lista.EndRefresh();
            }
        }
        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as Video;

            if (item == null)
                return;
            (BindingContext as PesquisarViewModel).CommandAbrirItemCommand.Execute(item);

            // Manually deselect item.
            await Task.Delay(500);
            // Clearing the selection lets the same video be tapped again, because the selection
            // event fires only when the selection changes.
            lista.SelectedItem = null;
        }
    }
}
