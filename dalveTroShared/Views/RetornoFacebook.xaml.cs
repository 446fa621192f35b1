/*
 * Code-behind for a page that holds a navigation service and, each time it appears, broadcasts a
 * "ChangeToolbar" message carrying true. The overload taking an id does not use it and starts
 * navigation to InicioViewModel during construction.
 */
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
        private INavigationService _navigationService;

        public RetornoFacebook(INavigationService navigationService)
        {
            InitializeComponent();

            _navigationService = navigationService;
        }
        public RetornoFacebook(string id, INavigationService navigationService)
        {
            InitializeComponent();
            _navigationService = navigationService;

            // The call is not awaited, so the constructor returns without waiting for the
            // navigation to finish.
            _navigationService.NavigateToAsync<InicioViewModel>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            FormsToolkit.MessagingService.Current.SendMessage<bool>("ChangeToolbar", true);
        }
		
	}
}
