using System;
using System.Threading.Tasks;
using dalveTro.Domain.Constants;
using Microsoft.AspNet.SignalR.Client;

namespace dalveTro.Service.Online
{
    /// <summary>
    /// The connection to the back end's hub, which ends this session when the account signs in
    /// elsewhere.
    /// </summary>
    public static class Hubs
    {
        public static HubConnection Connection { get; private set; }

        public static IHubProxy SFHubProxy { get; private set; }

        /// <summary>
        /// Runs when the hub calls Desconectar on this connection.
        /// </summary>
        public static Action Desconectar { get; set; }

        public static void Initialize()
        {
            var connection = new HubConnectionIniciada(Configuracao.UrlHub);
            Connection = connection;
            SFHubProxy = Connection.CreateHubProxy("SFHub");
            SFHubProxy.On("Desconectar", () => Desconectar?.Invoke());
            // Not awaited: an unreachable hub leaves the connection closed and the app runs on.
            connection.Iniciando = Connection.Start();
        }

        /// <summary>
        /// A hub connection whose sends (SFHubProxy.Invoke) wait for its start to end, so a call made
        /// while it still connects goes out once connected.
        /// </summary>
        private class HubConnectionIniciada : HubConnection
        {
            public Task Iniciando = Task.CompletedTask;

            public HubConnectionIniciada(string url) : base(url) { }

            public override async Task Send(string data)
            {
                try
                {
                    await Iniciando;
                }
                catch (Exception)
                {
                    // A failed start leaves the connection closed: the send below reports it.
                }
                await base.Send(data);
            }
        }
    }
}
