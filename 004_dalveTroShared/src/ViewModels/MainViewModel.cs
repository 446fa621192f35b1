using dalveTro.Shared.ViewModels.Base;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// Main screen: the menu of categories and the chosen category's videos.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        public MainViewModel(MenuViewModel menu, DetailCategoriaViewModel detail)
        {
            Menu = menu;
            Detail = detail;
        }

        public MenuViewModel Menu { get; }

        public DetailCategoriaViewModel Detail { get; }
    }
}
