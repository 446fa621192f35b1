/*
 * Lists one category's videos. When the navigation parameter is a Categoria, it searches GetVideos
 * for that category and the signed-in user and stores the result in Videos. Tapping a video opens
 * the player with that Video, and the search command opens the search page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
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
    /// The videos of a category.
    /// </summary>
    public class DetailCategoriaViewModel : ViewModelBase
    {
        private INavigationService _navigationService;
        private IVideosServiceOnline _videoService;

        public DetailCategoriaViewModel(INavigationService navigationService, IVideosServiceOnline videoService)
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
        /// Shows the videos of the given category, as the signed-in user sees them.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            // Any other parameter, including null, leaves Videos unset. App.User must be non-null,
            // since its Id is read directly into the filter.
            if (navigationData is Categoria categoria)
                Videos = await _videoService.GetVideos(new PesquisarVideosDto { idCategoria = categoria.Id, idUsuario = App.User.Id });
        }

        /// <summary>
        /// Each read builds a new Command, and the tapped Video becomes the player's navigation
        /// parameter.
        /// </summary>
        public ICommand CommandAbrirItemCommand => new Command<Video>(async video => await _navigationService.NavigateToAsync<PlayerViewModel>(video));

        public ICommand PesquisarCommand => new Command(async () => await _navigationService.NavigateToAsync<PesquisarViewModel>());
    }
}
