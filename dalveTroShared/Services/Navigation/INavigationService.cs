/*
 * Navigation contract keyed by view-model type: callers name a ViewModelBase subclass to show and
 * can pass one object parameter, such as a Video or a Usuario.
 */
using System.Threading.Tasks;
using dalveTro.Shared.ViewModels.Base;

namespace dalveTro.Shared.Services.Navigation
{
    public interface INavigationService
    {
        /// <summary>
        /// Shows the start page (App.CheckStartPage).
        /// </summary>
        Task InitializeAsync();

        Task NavigateToAsync<TViewModel>() where TViewModel : ViewModelBase;

        Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : ViewModelBase;
    }
}
