/*
 * Drives the app's sign-in paths end to end on a simulated device. Platform holds the current
 * screen, queued answers for confirmation dialogs and the list of alerts shown, while App talks to
 * the test API at TestApi.Url. Start loads a new App over a data directory. StartWith saves a user
 * into the application properties and restarts over the same directory, so the app reads that user
 * back as a returning device would. Novo registers a user through the user service, optionally
 * marking it paid, and Ate polls a condition because many commands finish asynchronously.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Api;
using dalveTro.Domain.Constants;
using dalveTro.Domain.Entities;
using dalveTro.Shared;
using dalveTro.Service.Online.Contracts.Specifics;
using dalveTro.Shared.ViewModels;
using dalveTro.Shared.ViewModels.Base;
using dalveTro.Shared.Views;
using DLToolkit.Forms.Controls;
using Host;
using Microsoft.AspNet.SignalR.Client;
using Xamarin.Forms;
using Xunit;

namespace dalveTro.Tests
{
    public class SignInTests
    {
        /// <summary>The app on a device whose files are in dir (a new one if null).</summary>
        private static App Start(string dir = null)
        {
            // The site address is set before new App() runs, so the app is built against the test
            // API.
            App.URLWebSite = TestApi.Url;
            // A null dir gives a new, empty temporary directory. Passing Platform.DataDir instead
            // reuses the files the previous start left behind.
            Platform.Init(dir ?? Directory.CreateTempSubdirectory().FullName);
            return Platform.Load(new App());
        }

        /// <summary>The app restarted with the user stored on its device.</summary>
        private static async Task StartWith(Usuario usuario)
        {
            Start();
            App.User = usuario;
            // Saving the properties before the second Start is what carries the user across the
            // restart; without it the restarted app finds no stored user.
            await Application.Current.SavePropertiesAsync();
            Start(Platform.DataDir);
        }

        /// <summary>A new user with its own Facebook id, paid if asked (the test's call on the stand-in).</summary>
        private static async Task<Usuario> Novo(bool pago)
        {
            _ = TestApi.Url;
            // A Guid in the e-mail keeps the address unique. The random Facebook id starts at
            // 100000, above the small fixed ids the theory below relies on.
            var usuario = await Locator.Instance.Resolve<IUsuarioServiceOnline>().Cadastro(new Usuario { Nome = "Novo", Email = Guid.NewGuid() + "@example.com", Senha = "s1", Facebook_ID = Random.Shared.NextInt64(100000, long.MaxValue) });
            if (pago)
                UsuarioRoutes.MarcarPago(usuario.Id);
            return usuario;
        }

        private static async Task Ate(Func<bool> condicao)
        {
            // 100 tries of 50 ms gives about five seconds. The final assert evaluates the
            // condition once more, so a timeout fails the test.
            for (int i = 0; i < 100 && !condicao(); i++)
                await Task.Delay(50);
            Assert.True(condicao());
        }

        [Theory]
        [InlineData("999", "Facebook não vinculado a um perfil", null, typeof(LoginFacebookView))]
        [InlineData("10001", "Você ainda não completou seu cadastro, deseja terminar?", 1, typeof(CadastroView))]
        [InlineData("10002", "Assinatura expirada! Deseja renovar?", 2, typeof(CadastroView))]
        public async Task Facebook_sign_in_of_an_unlinked_unfinished_or_expired_account(string facebookId, string alerta, int? usuario, Type tela)
        {
            Start();
            ((InicioViewModel)Platform.Screen.BindingContext).EntrarCommand.Execute(null);
            // Queued answers are consumed in order by confirmation dialogs. True accepts the
            // offer, which the expected screens show leads to CadastroView for an unfinished or
            // expired account.
            Platform.Answers.Enqueue(true);

            await App.NavigateToProfile(facebookId);

            Assert.Equal(alerta, Platform.Alerts.Single().Message);
            // For the unlinked id no user is stored, so App.User?.Id is null and matches the null
            // int? in the data.
            Assert.Equal(usuario, App.User?.Id);
            Assert.IsType(tela, Platform.Screen);
        }

        [Fact]
        public async Task Facebook_sign_in_of_a_paid_user_reaches_Main()
        {
            var usuario = await Novo(pago: true);
            Start();
            ((InicioViewModel)Platform.Screen.BindingContext).EntrarCommand.Execute(null);

            await App.NavigateToProfile(usuario.Facebook_ID.ToString());

            Assert.IsType<MainView>(Platform.Screen);
            Assert.Equal(usuario.Id, App.User.Id);
            // A paid user goes straight to MainView, so no alert appears at all.
            Assert.Empty(Platform.Alerts);
        }

        [Fact]
        public async Task Facebook_details_return_signs_in_their_id_and_RetornoFacebook_shows_Inicio()
        {
            Start();
            ((InicioViewModel)Platform.Screen.BindingContext).EntrarCommand.Execute(null);
            // False declines the offer to finish registration, so the flow does not move on to
            // CadastroView.
            Platform.Answers.Enqueue(false);

            await App.GetFacebookDetailsRetorno(App.usuarioService);

            Assert.Equal("Você ainda não completou seu cadastro, deseja terminar?", Platform.Alerts.Single().Message);
            Assert.Equal(1, App.User.Id);
            // Constructing RetornoFacebook alone is enough to change the screen, as the next
            // assertion shows.
            new RetornoFacebook("10001", App.navigationService);
            Assert.IsType<InicioView>(Platform.Screen);
        }

        [Fact]
        public async Task Home_reads_a_stored_user_again_and_keeps_an_expired_one_from_Main()
        {
            await StartWith(new Usuario { Id = 2, Nome = "Bruno Lima", IsAdimplente = true });
            // False declines renewal, so the app stays on HomeView instead of opening the sign-up
            // screen.
            Platform.Answers.Enqueue(false);

            // This is checked right after the restart, before awaiting anything, so it sees Home's
            // loading indicator while the stored user is still being checked.
            Assert.True(((StackLayout)((HomeView)Platform.Screen).Content).Children.OfType<ActivityIndicator>().Single().IsRunning);
            await Ate(() => Platform.Alerts.Count > 0);
            Assert.Equal("Assinatura expirada! Deseja renovar?", Platform.Alerts.Single().Message);
            Assert.IsType<HomeView>(Platform.Screen);
            Assert.False(App.User.IsAdimplente);
        }

        /// <summary>Plays the web view: loads its address (following redirects) and raises Navigated with the final one.</summary>
        private static async Task Navegar(string url = null)
        {
            var webview = Platform.Screen.FindByName<WebView>("webview");
            // With no address given, the web view's source is fetched with HttpClient.
            // RequestMessage.RequestUri then holds the address reached after any redirects.
            url ??= (await new HttpClient().GetAsync(((UrlWebViewSource)webview.Source).Url)).RequestMessage.RequestUri.ToString();
            // SendNavigated raises the Navigated event the app listens to, as a real web view
            // would after loading a page.
            webview.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, webview.Source, url, WebNavigationResult.Success));
        }

        [Fact]
        public async Task Website_return_signs_in_a_paid_user_and_alerts_for_an_unknown_id_or_failed_lookup()
        {
            Start();
            var api = Configuracao.UrlApi;
            // The same flow runs twice: first against the real API with the unknown id 999999,
            // then with UrlApi unreachable so the lookup fails. Each run should alert and return
            // to InicioView, which gives the two alerts counted below.
            foreach (var endereco in new[] { api, "http://127.0.0.1:1/api/" }) // unknown id; lookup failing (null)
                try
                {
                    Configuracao.UrlApi = endereco;
                    ((InicioViewModel)Platform.Screen.BindingContext).AssinarCommand.Execute(null);
                    await Navegar(TestApi.Url + "Assinatura/Retorno?idusuario=999999");
                    await Ate(() => Platform.Screen is InicioView);
                }
                finally { Configuracao.UrlApi = api; }
            // Both paths share one message, so the user can't tell an unknown id from a failed
            // lookup.
            Assert.All(Platform.Alerts, a => Assert.Equal("Algo deu errado!", a.Message));
            Assert.Equal(2, Platform.Alerts.Count);

            App.User = await Novo(pago: true);
            ((InicioViewModel)Platform.Screen.BindingContext).AssinarCommand.Execute(null);
            // The subscription page address carries origem=mobile and the signed-in user's id. For
            // example, user 42 gives Assinatura?origem=mobile&idUsuario=42 under TestApi.Url.
            Assert.Equal($"{TestApi.Url}Assinatura?origem=mobile&idUsuario={App.User.Id}", ((UrlWebViewSource)Platform.Screen.FindByName<WebView>("webview").Source).Url);
            // No address is passed, so the final address comes from the site's own redirect for
            // this paid user, and the app must react by reaching MainView.
            await Navegar();
            await Ate(() => Platform.Screen is MainView);
        }

        [Fact]
        public async Task Who_is_watching_shows_the_stored_user_and_a_tap_goes_Home()
        {
            Start();
            App.User = new Usuario { Id = 1, Nome = "Ana Souza" };
            // User 1 is the same id the theory above expects for an unfinished account, which
            // explains the alert asserted at the end.
            await App.navigationService.NavigateToAsync<SelecionarUsuarioViewModel>();
            var profiles = ((SelecionarUsuarioViewModel)Platform.Screen.BindingContext).Profiles;
            Assert.Equal("Ana Souza", profiles.Single().Nome);
            // False declines finishing registration after the tap, so the screen stays on
            // HomeView.
            Platform.Answers.Enqueue(false);

            ((FlowListView)((Grid)((Grid)((ContentPage)Platform.Screen).Content).Children[1]).Children[0]).FlowPerformTap(profiles[0]);

            // Navigation to Home happens on the tap itself. The alert comes later, from the
            // asynchronous check of the user, hence the wait.
            Assert.IsType<HomeView>(Platform.Screen);
            await Ate(() => Platform.Alerts.Count > 0);
            Assert.Equal("Você ainda não completou seu cadastro, deseja terminar?", Platform.Alerts.Single().Message);
        }

        [Fact]
        public async Task Sign_in_of_the_same_user_elsewhere_ends_the_session()
        {
            var usuario = await Novo(pago: true);
            await StartWith(usuario);
            await Ate(() => Platform.Screen is MainView);

            // A separate client connection plays the user's other device, independent of the app's
            // own hub connection.
            var conexao = new HubConnection(TestApi.Url);
            var proxy = conexao.CreateHubProxy("SFHub");
            await conexao.Start();
            // A different user id connecting must not end this session, so the app still shows
            // MainView after the pause.
            await proxy.Invoke("Connected", usuario.Id + 1000);
            await Task.Delay(300);
            Assert.IsType<MainView>(Platform.Screen);
            // Registering the same id from the second connection ends the app's session: it
            // returns to InicioView, alerts and clears App.User.
            await proxy.Invoke("Connected", usuario.Id);

            await Ate(() => Platform.Screen is InicioView);
            Assert.Equal("Sessão finalizada! Você conectou em outro dispositivo.", Platform.Alerts.Single().Message);
            Assert.Null(App.User);
            conexao.Stop();
        }
    }
}
