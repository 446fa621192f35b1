using System;
using System.Threading.Tasks;
using dalveTro.Shared.ViewModels;
using dalveTro.Shared.ViewModels.Base;
using dalveTro.Shared.Views;
using dalveTro.Shared.Views.Player;
using Xamarin.Forms;

namespace dalveTro.Shared.Services.Navigation
{
    /// <summary>
    /// Shows the view of a view model (XViewModel: XView) inside TranspatentNavigationPage.
    /// </summary>
    public class NavigationService : INavigationService
    {
        public Task InitializeAsync()
        {
            return App.CheckStartPage();
        }

        public Task NavigateToAsync<TViewModel>() where TViewModel : ViewModelBase
        {
            return InternalNavigateToAsync(typeof(TViewModel), null);
        }

        public Task NavigateToAsync<TViewModel>(object parameter) where TViewModel : ViewModelBase
        {
            return InternalNavigateToAsync(typeof(TViewModel), parameter);
        }

        /// <summary>
        /// The start screen and the main screen begin a new stack; any other page is pushed onto
        /// the one shown. The view model gets the parameter once its page is shown.
        /// </summary>
        private async Task InternalNavigateToAsync(Type viewModelType, object parameter)
        {
            var page = CreatePage(viewModelType);

            if (Application.Current.MainPage is TranspatentNavigationPage navigationPage
                && viewModelType != typeof(InicioViewModel) && viewModelType != typeof(MainViewModel))
                await navigationPage.PushAsync(page);
            else
                Application.Current.MainPage = new TranspatentNavigationPage(page);

            await ((ViewModelBase)page.BindingContext).InitializeAsync(parameter);
        }

        private static Page CreatePage(Type viewModelType)
        {
            var viewName = viewModelType.Name.Replace("ViewModel", "View");
            var viewType = Type.GetType($"{typeof(InicioView).Namespace}.{viewName}") ?? Type.GetType($"{typeof(PlayerView).Namespace}.{viewName}");

            var page = (Page)Activator.CreateInstance(viewType);
            page.BindingContext = Locator.Instance.Resolve(viewModelType);
            return page;
        }
    }
}
