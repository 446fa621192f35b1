/*
 * Profile picker: on initialize the list holds only App.User, and tapping a profile navigates to
 * HomeViewModel with that Usuario as the parameter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using dalveTro.Domain.Entities;
using dalveTro.Shared.Services.Navigation;
using dalveTro.Shared.ViewModels.Base;
using Xamarin.Forms;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// Who is watching: the profiles; a tapped one goes Home.
    /// </summary>
    public class SelecionarUsuarioViewModel : ViewModelBase
    {
        private INavigationService _navigationService;

        public SelecionarUsuarioViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        private List<Usuario> _profiles;
        public List<Usuario> Profiles
        {
            get { return _profiles; }
            set
            {
                _profiles = value;
                OnPropertyChanged(nameof(Profiles));
            }
        }

        /// <summary>
        /// The profiles are the stored user.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            // A new list is built on each initialize, so it always has exactly one entry; a null
            // App.User gives a one-item list holding null.
            Profiles = new List<Usuario> { App.User };
            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Each read builds a new Command, and the tapped Usuario becomes HomeViewModel's
        /// navigation parameter.
        /// </summary>
        public ICommand HomeCommand => new Command<Usuario>(async usuario => await _navigationService.NavigateToAsync<HomeViewModel>(usuario));
    }
}
