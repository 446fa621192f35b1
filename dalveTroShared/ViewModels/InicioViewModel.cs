/*
 * Start screen with two commands: signing in navigates to LoginFacebookViewModel and subscribing
 * navigates to CadastroViewModel. Each property read creates a fresh Command.
 */
using System.Windows.Input;
using dalveTro.Shared.Services.Navigation;
using dalveTro.Shared.ViewModels.Base;
using Xamarin.Forms;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// Start screen: sign in (Entrar) or subscribe (ASSINE JÁ).
    /// </summary>
    public class InicioViewModel : ViewModelBase
    {
        private INavigationService _navigationService;

        public InicioViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public ICommand EntrarCommand => new Command(async () => await _navigationService.NavigateToAsync<LoginFacebookViewModel>());

        public ICommand AssinarCommand => new Command(async () => await _navigationService.NavigateToAsync<CadastroViewModel>());
    }
}
