using System;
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
            Connection = new HubConnection(Configuracao.UrlHub);
            SFHubProxy = Connection.CreateHubProxy("SFHub");
            SFHubProxy.On("Desconectar", () => Desconectar?.Invoke());
            // Not awaited: an unreachable hub leaves the connection closed and the app runs on.
            Connection.Start();
        }
    }
}
