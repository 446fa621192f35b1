/*
 * Checks that the hub ends an earlier session when the same user id connects again, and how the
 * app's hub setup behaves when the hub can't be reached. Conectar opens a separate client
 * connection on the hub named SFHub. It records whether the server ever calls Desconectar on that
 * connection, then registers a user id through Connected. The first test mixes the app's own Hubs
 * connection with two such clients and expects only the earlier session of the repeated id to be
 * told to disconnect. The second test swaps Configuracao.UrlHub for an unreachable address and
 * restores it in finally, so later tests reach the real hub.
 */
using System;
using System.Threading.Tasks;
using dalveTro.Domain.Constants;
using dalveTro.Service.Online;
using Microsoft.AspNet.SignalR.Client;
using Xunit;

namespace dalveTro.Tests
{
    public class HubTests
    {
        /// <summary>A plain client connection to the hub that has invoked Connected(usuario).</summary>
        private static async Task<(HubConnection Conexao, Func<bool> Desconectado)> Conectar(int usuario)
        {
            var conexao = new HubConnection(TestApi.Url);
            var proxy = conexao.CreateHubProxy("SFHub");
            var desconectado = false;
            // The handler is registered before Start and before Connected, so a Desconectar sent
            // straight after registration can't be missed.
            proxy.On("Desconectar", () => desconectado = true);
            await conexao.Start();
            await proxy.Invoke("Connected", usuario);
            // A closure is returned instead of the flag's current value, so the caller reads the
            // flag at assertion time, after any server call has arrived.
            return (conexao, () => desconectado);
        }

        [Fact]
        public async Task Connected_of_the_same_user_elsewhere_ends_the_first_session_only()
        {
            // TestApi.Url is read only for its side effects, ahead of any use of the hub.
            _ = TestApi.Url;
            var desconectado = new TaskCompletionSource<bool>();
            Hubs.Initialize();
            Hubs.Desconectar = () => desconectado.TrySetResult(true);
            await Hubs.SFHubProxy.Invoke("Connected", 7); // sent while the connection may still be starting
            var outroUsuario = await Conectar(8);
            var segunda = await Conectar(7);

            // WhenAny returns whichever task finishes first, so Same passes only if the app's
            // Desconectar handler ran within the 5000 ms bound.
            Assert.Same(desconectado.Task, await Task.WhenAny(desconectado.Task, Task.Delay(5000)));
            // The short pause gives a wrongly sent Desconectar to the other two clients time to
            // arrive before they are checked.
            await Task.Delay(300);
            Assert.False(segunda.Desconectado());
            Assert.False(outroUsuario.Desconectado());
            segunda.Conexao.Stop();
            outroUsuario.Conexao.Stop();
            Hubs.Connection.Stop();
        }

        [Fact]
        public async Task Unreachable_hub_lets_Initialize_return_and_fails_the_invocation()
        {
            var url = Configuracao.UrlHub;
            Configuracao.UrlHub = "http://127.0.0.1:1/";
            try
            {
                Hubs.Initialize();
                // Initialize has to return without throwing here, and the failure shows up only
                // when the proxy is invoked, as an InvalidOperationException.
                await Assert.ThrowsAsync<InvalidOperationException>(() => Hubs.SFHubProxy.Invoke("Connected", 7));
            }
            finally
            {
                Configuracao.UrlHub = url;
            }
        }
    }
}
