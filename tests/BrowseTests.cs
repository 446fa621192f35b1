/*
 * End-to-end tests of browsing as a paid user: choosing categories on MainView, searching, opening
 * the player, saving watched time and the next-video countdown. PaidUserOnMain starts the app,
 * registers a new user, marks them paid through UsuarioRoutes.MarcarPago and passes them through
 * App.IsAdimplente. Player does the same and then navigates to PlayerViewModel. Many results
 * arrive asynchronously, so the tests wait on them with Until instead of asserting at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Api;
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Repository.Online.Specifics;
using dalveTro.Service.Online.Specifics;
using dalveTro.Shared;
using dalveTro.Shared.Controls;
using dalveTro.Shared.ViewModels;
using dalveTro.Shared.ViewModels.Player;
using dalveTro.Shared.Views;
using dalveTro.Shared.Views.Player;
using Host;
using Xamarin.Forms;
using Xunit;

namespace dalveTro.Tests
{
    public class BrowseTests
    {
        /// <summary>A new user, made paid by this test, signed in through App.IsAdimplente: Main on screen.</summary>
        private static async Task<MainView> PaidUserOnMain()
        {
            AppTests.Start();
            // A Guid in the e-mail keeps each registration unique, so repeated runs and other
            // tests never collide with an already-registered address.
            var novo = await App.usuarioService.Cadastro(new Usuario { Nome = "Novo", Email = Guid.NewGuid() + "@example.com", Senha = "s1" });
            UsuarioRoutes.MarcarPago(novo.Id);
            // The user is fetched again by id after MarcarPago instead of passing novo, which was
            // returned before that change.
            await App.IsAdimplente(await App.usuarioService.UsuarioById(novo.Id), "");
            return Assert.IsType<MainView>(Platform.Screen);
        }

        private static async Task<PlayerViewModel> Player(Video video)
        {
            await PaidUserOnMain();
            await App.navigationService.NavigateToAsync<PlayerViewModel>(video);
            return (PlayerViewModel)Platform.Screen.BindingContext;
        }

        private static async Task Until(Func<bool> condicao)
        {
            // Polls up to 100 times at 50 ms, which is about 5 seconds. It then asserts the
            // condition once more, so a timeout fails the test instead of passing silently.
            for (var i = 0; i < 100 && !condicao(); i++)
                await Task.Delay(50);
            Assert.True(condicao());
        }

        [Fact]
        public async Task Main_shows_the_first_category_then_the_chosen_one_and_a_video_opens_the_player()
        {
            var main = await PaidUserOnMain();
            var viewModel = (MainViewModel)main.BindingContext;
            Assert.Equal(new[] { "Futebol", "Vôlei", "Basquete" }, viewModel.Menu.Categorias.Select(c => c.Nome));
            // Videos 1 to 3 belong to Futebol, the first category, and are loaded without any
            // selection.
            Assert.Equal(new[] { 1, 2, 3 }, viewModel.Detail.Videos.Select(v => v.Id));

            // Setting SelectedItem on the master's Listmenu list acts as a tap on Basquete. Its
            // videos arrive asynchronously, so the test waits until the first one has id 7.
            main.Master.FindByName<ListView>("Listmenu").SelectedItem = viewModel.Menu.Categorias.Last();
            await Until(() => viewModel.Detail.Videos.First().Id == 7);
            Assert.Equal(new[] { 7, 8, 9 }, ((IEnumerable<Video>)main.Detail.FindByName<ListView>("categorias").ItemsSource).Select(v => v.Id));

            // ElementAt(1) is video 8. The player opens asynchronously, and the test waits until
            // SourceUrl is set.
            main.Detail.FindByName<ListView>("categorias").SelectedItem = viewModel.Detail.Videos.ElementAt(1);
            await Until(() => (Platform.Screen.BindingContext as PlayerViewModel)?.SourceUrl != null);
            Assert.Equal("https://videos.example/basquete/drible.mp4", ((PlayerViewModel)Platform.Screen.BindingContext).SourceUrl);
        }

        [Fact]
        public async Task Search_lists_matches_plays_one_clears_on_empty_text_and_Cancelar_goes_back()
        {
            var main = await PaidUserOnMain();
            // The Detail page has exactly one toolbar item, and running its command opens the
            // search page.
            main.Detail.ToolbarItems.Single().Command.Execute(null);
            var pesquisar = Assert.IsType<PesquisarView>(Platform.Screen);
            var lista = pesquisar.FindByName<ListView>("lista");
            var buscar = pesquisar.FindByName<Entry>("Buscar");

            buscar.Text = "Chute & falta";
            // The test waits for ItemsSource to become non-null before asserting that it is empty.
            // This tells "searched and found nothing" apart from "not searched yet".
            await Until(() => lista.ItemsSource != null);
            Assert.Empty((IEnumerable<Video>)lista.ItemsSource);

            buscar.Text = "de praia";
            await Until(() => ((IEnumerable<Video>)lista.ItemsSource).Any());
            // Per the data, "de praia" matches videos 3 and 5. The test then selects the last one,
            // video 5, whose address is the volleyball beach clip.
            Assert.Equal(new[] { 3, 5 }, ((IEnumerable<Video>)lista.ItemsSource).Select(v => v.Id));

            lista.SelectedItem = ((IEnumerable<Video>)lista.ItemsSource).Last();
            await Until(() => (Platform.Screen.BindingContext as PlayerViewModel)?.SourceUrl == "https://videos.example/volei/praia.mp4");
            // The player is popped first, so that the text change below happens while the search
            // page is on screen.
            await Application.Current.MainPage.Navigation.PopAsync();

            // Clearing the text empties the list at once, which is why both asserts run without
            // Until.
            buscar.Text = "";
            Assert.Null(lista.ItemsSource);
            Assert.Null(((PesquisarViewModel)pesquisar.BindingContext).Videos);

            ((PesquisarViewModel)pesquisar.BindingContext).CancelarCommand.Execute(null);
            await Until(() => Platform.Screen == main);
        }

        [Theory]
        [InlineData(2, null, "https://videos.example/futebol/falta.mp4")]
        [InlineData(99, "videos.example/outro.mp4", "http://videos.example/outro.mp4")]
        [InlineData(99, null, null)]
        public async Task Player_address_from_GetVideo_else_its_own_with_the_http_prefix(int id, string url, string esperado)
        {
            Assert.Equal(esperado, (await Player(new Video { Id = id, Url = url })).SourceUrl);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task Leaving_the_player_saves_the_watched_time(bool terminouECancelou)
        {
            var player = await Player(new Video { Id = 5 });
            ((PlayerView)Platform.Screen).FindByName<VideoPlayer>("player").viewModel.tempoVideo = 42;
            // In the true case, the countdown is shown and cancelled before leaving, to check that
            // this path still saves the time.
            if (terminouECancelou)
            {
                var contagem = player.ExibirJanelaProxVideo();
                await Until(() => player.ProximoVideo);
                player.CancelarCommand.Execute(null);
                await contagem;
            }

            await Application.Current.MainPage.Navigation.PopAsync();

            var servico = new VideosServiceOnline(new VideosRepositoryOnline());
            IEnumerable<Video> assistidos = null;
            // The save happens after the pop and asynchronously, so GetAssistidos is polled,
            // blocking on Result inside the condition. TempoExecutado comes back as the string
            // "42".
            await Until(() => (assistidos = servico.GetAssistidos(new PesquisarVideosDto { idUsuario = App.User.Id }).Result).Any());
            Assert.Equal((5, "42"), (assistidos.Single().Id, assistidos.Single().TempoExecutado));
        }

        [Fact]
        public async Task Next_video_countdown_Ir_plays_it_Cancelar_stops_and_none_after_the_last()
        {
            var player = await Player(new Video { Id = 2 });

            // ExibirJanelaProxVideo returns a task that ends only when the countdown closes. For
            // that reason the test first waits for ProximoVideo, then acts, then awaits the task.
            var contagem = player.ExibirJanelaProxVideo();
            await Until(() => player.ProximoVideo);
            Assert.Equal(("https://videos.example/futebol/praia.jpg", "Próximo vídeo 10 seg."), (player.ImagemProximoVideo, player.Timer));
            player.CancelarCommand.Execute(null);
            await contagem;
            // Cancelar hides the window and keeps video 2 and its address.
            Assert.Equal((false, 2, "https://videos.example/futebol/falta.mp4"), (player.ProximoVideo, player.Movie.Id, player.SourceUrl));

            contagem = player.ExibirJanelaProxVideo();
            await Until(() => player.ProximoVideo);
            player.IrCommand.Execute(null);
            await contagem;
            // Ir moves on to video 3, the next one in Futebol, and switches SourceUrl to its
            // address.
            Assert.Equal((false, 3, "https://videos.example/futebol/praia.mp4"), (player.ProximoVideo, player.Movie.Id, player.SourceUrl));

            // Video 3 is the last of its category, so both calls finish without a countdown and
            // can be awaited directly. No next image is set.
            await player.ExibirJanelaProxVideo();
            await player.ExibirJanelaProxVideo();
            Assert.Equal((false, 3, null), (player.ProximoVideo, player.Movie.Id, player.ImagemProximoVideo));
        }
    }
}
