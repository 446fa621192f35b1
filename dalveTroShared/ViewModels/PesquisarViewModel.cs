/*
 * Search page. The search command sends the typed text as nomeDescricao, with the signed-in user's
 * id, to GetVideos, and each result replaces Videos. Tapping a video opens the player with it, and
 * cancel pops the current page.
 */
using System.Collections.Generic;
using System.Windows.Input;
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Specifics;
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
        private IVideosServiceOnline _videoService;

        public PesquisarViewModel(INavigationService navigationService, IVideosServiceOnline videoService)
        {
            _navigationService = navigationService;
            _videoService = videoService;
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

        /// <summary>
        /// Fills Videos with the videos whose title or description holds the text.
        /// </summary>
        public ICommand PesquisarCommand => new Command<string>(async texto => Videos = await _videoService.GetVideos(new PesquisarVideosDto { nomeDescricao = texto, idUsuario = App.User.Id }));

        /// <summary>
        /// As in DetailCategoriaViewModel, the tapped Video is passed as the player's navigation
        /// parameter.
        /// </summary>
        public ICommand CommandAbrirItemCommand => new Command<Video>(async video => await _navigationService.NavigateToAsync<PlayerViewModel>(video));

        /// <summary>
        /// Bypasses INavigationService and pops directly from the navigation of
        /// Application.Current.MainPage, so this page must have been pushed onto that stack.
        /// </summary>
        public ICommand CancelarCommand => new Command(async () => await Application.Current.MainPage.Navigation.PopAsync());
    }
}
