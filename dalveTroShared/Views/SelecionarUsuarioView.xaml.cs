/*
 * Code-behind for a page that only loads its XAML and, on each appearance, sends the same
 * "ChangeToolbar" message with true as RetornoFacebook.
 */
using dalveTro.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace dalveTro.Shared.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelecionarUsuarioView : ContentPage
    {
        public SelecionarUsuarioView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            FormsToolkit.MessagingService.Current.SendMessage<bool>("ChangeToolbar", true);
        }
    }
}
