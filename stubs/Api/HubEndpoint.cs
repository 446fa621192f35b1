// Stand-in for the back end's ASP.NET SignalR 2 hub "SFHub" (/signalr, serverSentEvents transport), one session per account.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Channels;
using Microsoft.AspNetCore.WebUtilities;

namespace Api
{
    /// <summary>
    /// The part of the ASP.NET SignalR 2 protocol that Microsoft.AspNet.SignalR.Client speaks for SFHub: negotiate,
    /// connect (and reconnect) over server-sent events, start, send, ping and abort.
    /// </summary>
    public static class HubEndpoint
    {
        /// <summary>An open connection: the user it invoked Connected with and the messages waiting for its stream.</summary>
        private class Conexao
        {
            public string Usuario;
            public readonly Channel<string> Saida = Channel.CreateUnbounded<string>();
        }

        private static readonly ConcurrentDictionary<string, Conexao> _conexoes = new ConcurrentDictionary<string, Conexao>();
        private static readonly object _lock = new object();
        private static long _mensagem;

        public static void Map(WebApplication app)
        {
            app.MapGet("/signalr/negotiate", (HttpContext ctx) =>
            {
                var id = Guid.NewGuid().ToString();
                _conexoes[id] = new Conexao();
                return Results.Json(new
                {
                    Url = "/signalr", ConnectionToken = id, ConnectionId = id, KeepAliveTimeout = (double?)null,
                    DisconnectTimeout = 30.0, ConnectionTimeout = 110.0, TryWebSockets = false,
                    ProtocolVersion = (string)ctx.Request.Query["clientProtocol"], TransportConnectTimeout = 5.0, LongPollDelay = 0.0
                });
            });

            RequestDelegate conectar = async ctx =>
            {
                // Only the serverSentEvents transport is accepted, and any other gets 400, whereas
                // ASP.NET SignalR 2 also serves webSockets, longPolling and foreverFrame.
                if (ctx.Request.Query["transport"] != "serverSentEvents" || !_conexoes.TryGetValue(ctx.Request.Query["connectionToken"], out var conexao))
                {
                    ctx.Response.StatusCode = 400;
                    return;
                }
                using var fim = CancellationTokenSource.CreateLinkedTokenSource(ctx.RequestAborted, app.Lifetime.ApplicationStopping);
                ctx.Response.ContentType = "text/event-stream";
                try
                {
                    await Escrever(ctx, "initialized");
                    await Escrever(ctx, JsonSerializer.Serialize(new { C = Cursor(), S = 1, M = Array.Empty<object>() }));
                    await foreach (var mensagem in conexao.Saida.Reader.ReadAllAsync(fim.Token))
                        await Escrever(ctx, mensagem);
                }
                catch (OperationCanceledException) { }
            };
            app.MapGet("/signalr/connect", conectar);
            app.MapGet("/signalr/reconnect", conectar);

            app.MapGet("/signalr/start", () => Results.Json(new { Response = "started" }));
            app.MapGet("/signalr/ping", () => Results.Json(new { Response = "pong" }));

            app.MapPost("/signalr/send", async (HttpContext ctx) =>
            {
                if (!_conexoes.TryGetValue(ctx.Request.Query["connectionToken"], out var conexao))
                    return Results.BadRequest();
                // The client posts "data=..." form-encoded but names no Content-Type, so the body is read as a query.
                var chamada = JsonNode.Parse((string)QueryHelpers.ParseQuery(await new StreamReader(ctx.Request.Body).ReadToEndAsync())["data"]);
                var id = chamada["I"]?.DeepClone();
                if (!string.Equals((string)chamada["H"], "SFHub", StringComparison.OrdinalIgnoreCase)
                    || !string.Equals((string)chamada["M"], "Connected", StringComparison.OrdinalIgnoreCase))
                    return Results.Json(new { I = id, E = $"'{chamada["M"]}' method could not be resolved." });

                Connected(conexao, chamada["A"]?[0]?.ToJsonString());
                return Results.Json(new { I = id });
            });

            app.MapPost("/signalr/abort", (HttpContext ctx) =>
            {
                if (_conexoes.TryRemove(ctx.Request.Query["connectionToken"], out var conexao))
                    conexao.Saida.Writer.TryComplete();
                return Results.Ok();
            });
        }

        /// <summary>
        /// SFHub.Connected(userId): the connection now holds that user's session; every other connection that held it
        /// is told Desconectar and holds none.
        /// </summary>
        private static void Connected(Conexao conexao, string usuario)
        {
            lock (_lock)
            {
                foreach (var outra in _conexoes.Values.Where(c => c != conexao && c.Usuario != null && c.Usuario == usuario))
                {
                    outra.Usuario = null;
                    outra.Saida.Writer.TryWrite(JsonSerializer.Serialize(new
                    {
                        C = Cursor(),
                        M = new[] { new { H = "SFHub", M = "Desconectar", A = Array.Empty<object>() } }
                    }));
                }
                conexao.Usuario = usuario;
            }
        }

        private static string Cursor() => "d-" + Interlocked.Increment(ref _mensagem);

        private static async Task Escrever(HttpContext ctx, string dados)
        {
            await ctx.Response.WriteAsync("data: " + dados + "\n\n");
            await ctx.Response.Body.FlushAsync();
        }
    }
}
