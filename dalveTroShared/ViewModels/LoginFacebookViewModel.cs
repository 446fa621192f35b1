using dalveTro.Shared.ViewModels.Base;

namespace dalveTro.Shared.ViewModels
{
    /// <summary>
    /// Facebook sign-in: the platform's sign-in hands the id to App.NavigateToProfile.
    /// </summary>
    public class LoginFacebookViewModel : ViewModelBase
    {
    }
}
