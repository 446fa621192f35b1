using dalveTro.Shared.ViewModels.Base;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// Start screen for a stored user (App.CheckStartPage), given that user.
    /// </summary>
    public class HomeViewModel : ViewModelBase
    {
    }
}
