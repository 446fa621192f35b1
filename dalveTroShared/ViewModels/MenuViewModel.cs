using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Specifics;
using dalveTro.Shared.ViewModels.Base;
using Xamarin.Forms;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// The menu of video categories.
    /// </summary>
    public class MenuViewModel : ViewModelBase
    {
        private IVideosServiceOnline _videoService;

        public MenuViewModel(IVideosServiceOnline videoService, DetailCategoriaViewModel detail)
        {
            _videoService = videoService;
            Detail = detail;
        }

        /// <summary>
        /// The detail area, which shows the category chosen here.
        /// </summary>
        public DetailCategoriaViewModel Detail { get; }

        private IEnumerable<Categoria> _categorias;
        public IEnumerable<Categoria> Categorias
        {
            get { return _categorias; }
            set
            {
                _categorias = value;
                OnPropertyChanged(nameof(Categorias));
            }
        }

        /// <summary>
        /// Loads the categories and shows the first one in the detail area.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            Categorias = await _videoService.GetMenuItems();
            await Detail.InitializeAsync(Categorias?.FirstOrDefault());
        }

        public ICommand CommandAbrirItemCommand => new Command<Categoria>(async categoria => await Detail.InitializeAsync(categoria));
    }
}
