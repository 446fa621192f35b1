/*
 * Tests of app start and navigation. Every test first calls Start, which points App.URLWebSite at
 * TestApi.Url, initializes Platform with a newly created temporary directory and loads a new App.
 * The tests then check Platform.Screen and Application.Current.MainPage. Because App.URLWebSite
 * and Application.Current are static, Start must run at the top of each test before any App state
 * is read.
 */
using System.IO;
using System.Threading.Tasks;
using dalveTro.Domain.Entities;
using dalveTro.Shared;
using dalveTro.Shared.ViewModels;
using dalveTro.Shared.ViewModels.Player;
using dalveTro.Shared.Views;
using dalveTro.Shared.Views.Player;
using Host;
using Xamarin.Forms;
using Xunit;

namespace dalveTro.Tests
{
    public class AppTests
    {
        /// <summary>A new device with nothing stored, the app on it pointed at the API stand-in.</summary>
        internal static App Start()
        {
            // The value is set before new App() on the last line, because App.URLWebSite is static
            // and would otherwise keep whatever an earlier test left there.
            App.URLWebSite = TestApi.Url;
            // Each call passes a directory that did not exist before, so a test never sees a
            // folder written by another test.
            Platform.Init(Directory.CreateTempSubdirectory().FullName);
            return Platform.Load(new App());
        }

        [Fact]
        public void App_starts_on_Inicio_with_no_stored_user()
        {
            Start();

            var inicio = Assert.IsType<InicioView>(Platform.Screen);
            Assert.IsType<InicioViewModel>(inicio.BindingContext);
            Assert.IsType<TranspatentNavigationPage>(Application.Current.MainPage);
            Assert.NotNull(App.usuarioService);
        }

        [Fact]
        public async Task NavigateToAsync_shows_the_view_and_hands_it_the_parameter()
        {
            Start();
            var video = new Video { Id = 2 };

            await App.navigationService.NavigateToAsync<PlayerViewModel>(video);

            var player = Assert.IsType<PlayerView>(Platform.Screen);
            var viewModel = Assert.IsType<PlayerViewModel>(player.BindingContext);
            Assert.Same(video, viewModel.Movie);
            Assert.Equal("https://videos.example/futebol/falta.mp4", viewModel.SourceUrl);
            // A count of two shows that PlayerView was pushed on top of the Inicio root instead of
            // replacing MainPage.
            Assert.Equal(2, Application.Current.MainPage.Navigation.NavigationStack.Count);
        }

        [Fact]
        public void Inicio_keeps_its_bar_with_Entrar_and_bar_messages_reach_the_page_on_screen()
        {
            Start();
            var inicio = Platform.Screen;

            var navigation = Assert.IsType<TranspatentNavigationPage>(Application.Current.MainPage);
            Assert.Equal(Color.Black, navigation.BarBackgroundColor);
            // The bar is asserted visible here, before any message is sent, so the false result on
            // the last line can only come from the NavigationBarVisible message.
            Assert.True(NavigationPage.GetHasNavigationBar(inicio));
            Assert.Equal("Entrar", Assert.Single(inicio.ToolbarItems).Text);

            // Both messages carry false and go through the FormsToolkit messaging service rather
            // than through the page. The asserts below show that the page on screen received them.
            FormsToolkit.MessagingService.Current.SendMessage("BackButtonVisible", false);
            FormsToolkit.MessagingService.Current.SendMessage("NavigationBarVisible", false);
            Assert.False(NavigationPage.GetHasBackButton(inicio));
            Assert.False(NavigationPage.GetHasNavigationBar(inicio));
        }
    }
}
