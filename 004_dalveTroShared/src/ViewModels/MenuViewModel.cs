using System.Collections.Generic;
using System.Windows.Input;
using dalveTro.Domain.Entities;
using dalveTro.Shared.ViewModels.Base;
using Xamarin.Forms;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// The menu of video categories.
    /// </summary>
    public class MenuViewModel : ViewModelBase
    {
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

        public ICommand CommandAbrirItemCommand => new Command<Categoria>(categoria => { });
    }
}
