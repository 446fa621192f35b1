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
    /// The videos of a category.
    /// </summary>
    public class DetailCategoriaViewModel : ViewModelBase
    {
        private INavigationService _navigationService;

        public DetailCategoriaViewModel(INavigationService navigationService)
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

        public ICommand CommandAbrirItemCommand => new Command<Video>(async video => await _navigationService.NavigateToAsync<PlayerViewModel>(video));

        public ICommand PesquisarCommand => new Command(async () => await _navigationService.NavigateToAsync<PesquisarViewModel>());
    }
}
