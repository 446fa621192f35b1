/*
 * Plan step of the sign-up, whose only action moves on to DadosCartaoViewModel with no parameter;
 * no plan choice is recorded here.
 */
using System.Windows.Input;
using dalveTro.Shared.Services.Navigation;
using dalveTro.Shared.ViewModels.Base;
using Xamarin.Forms;

namespace dalveTro.Shared.ViewModels.Plano
{
    /// <summary>
    /// Plans screen of the sign-up.
    /// </summary>
    public class Passo1ViewModel : ViewModelBase
    {
        private INavigationService _navigationService;

        public Passo1ViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public ICommand ContinuarCommand => new Command(async () => await _navigationService.NavigateToAsync<DadosCartaoViewModel>());
    }
}
