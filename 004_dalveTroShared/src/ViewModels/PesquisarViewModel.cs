using System.Collections.Generic;
using System.Windows.Input;
using dalveTro.Domain.Entities;
using dalveTro.Shared.Services.Navigation;
using dalveTro.Shared.ViewModels.Base;
using dalveTro.Shared.ViewModels.Player;
using Xamarin.Forms;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// Search of videos by text.
    /// </summary>
    public class PesquisarViewModel : ViewModelBase
    {
        private INavigationService _navigationService;

        public PesquisarViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        private IEnumerable<Video> _videos;
        public IEnumerable<Video> Videos
        {
            get { return _videos; }
            set
            {
                _videos = value;
                OnPropertyChanged(nameof(Videos));
            }
        }

        public ICommand PesquisarCommand => new Command<string>(texto => { });

        public ICommand CommandAbrirItemCommand => new Command<Video>(async video => await _navigationService.NavigateToAsync<PlayerViewModel>(video));

        public ICommand CancelarCommand => new Command(async () => await Application.Current.MainPage.Navigation.PopAsync());
    }
}
