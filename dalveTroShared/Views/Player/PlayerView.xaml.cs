/*
 * Drives a video player page. On appearing, it hands the page's PlayerViewModel to the player
 * control, makes an iOS navigation bar translucent when hosted in a NavigationPage, and sends
 * landscape and hide-bar messages. On disappearing, it marks the player to stop, saves the video
 * time through the view model, then restores the bar and sends portrait mode.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dalveTro.Shared.Views.Player
{
	public partial class PlayerView : ContentPage
	{
        string _playerStatus = string.Empty;
        string _mediaError = string.Empty;
        string _mediaFileError = string.Empty;
		public PlayerView()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

            // The cast throws if BindingContext is some other type; a null context passes through,
            // and the player then gets a null view model.
            var viewModel = (ViewModels.Player.PlayerViewModel)this.BindingContext;

            var navigationPage = this.Parent as NavigationPage;
            if (navigationPage != null)
            {
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.NavigationPage.EnableTranslucentNavigationBar(navigationPage.On<Xamarin.Forms.PlatformConfiguration.iOS>());
            }

            player.viewModel = viewModel;
            MessagingCenter.Send(this, "modoPaisagem");
            MessagingCenter.Send(this, "hideNavigationBar");
        }

        public void HideNavigationBar(object sender, EventArgs e)
        {

        }

        protected async override void OnDisappearing()
        {
            base.OnDisappearing();
            // The stop value is set before the save is awaited.
            player.ClassId = "pararVideo";

            var viewModel = (ViewModels.Player.PlayerViewModel)this.BindingContext;

            if (viewModel != null) { 
            // Because this method is async void, the translucency reset and the "modoRetrato"
            // message below run only after this save completes.
            await viewModel.GravarTempoVideo();
            }
            var navigationPage = this.Parent as NavigationPage;
            if (navigationPage != null)
            {
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.NavigationPage.DisableTranslucentNavigationBar(navigationPage.On<Xamarin.Forms.PlatformConfiguration.iOS>());
            }
            MessagingCenter.Send(this, "modoRetrato");
        }        
	}
}
