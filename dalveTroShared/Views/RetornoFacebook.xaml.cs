using dalveTro.Shared.Controls;
using dalveTro.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using dalveTro.Shared.Services.Navigation;

namespace dalveTro.Shared.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RetornoFacebook : ContentPage
	{
        private INavigationService navigationService;

        public RetornoFacebook(INavigationService _navigationService)
        {
            InitializeComponent();

            navigationService = _navigationService;
        }
        public RetornoFacebook(string id, INavigationService _navigationService)
        {
            InitializeComponent();
            navigationService = _navigationService;

            // Navigation starts here in the constructor and is not awaited, so it begins before
            // this page has appeared.
            navigationService.NavigateToAsync<InicioViewModel>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, including back navigation, so ChangeToolbar
            // subscribers hear true each time this page shows.
            FormsToolkit.MessagingService.Current.SendMessage<bool>("ChangeToolbar", true);
        }
		
	}
}
