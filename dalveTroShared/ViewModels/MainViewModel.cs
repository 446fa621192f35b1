using System.Threading.Tasks;
using dalveTro.Shared.ViewModels.Base;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// Main screen: the menu of categories and the chosen category's videos.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        public MainViewModel(MenuViewModel menu)
        {
            Menu = menu;
        }

        public MenuViewModel Menu { get; }

        public DetailCategoriaViewModel Detail => Menu.Detail;

        public override Task InitializeAsync(object navigationData)
        {
            return Menu.InitializeAsync(navigationData);
        }
    }
}
