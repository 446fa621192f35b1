// Stand-in for the back end: the REST routes under /api/ that the repositories call, the
// website's Assinatura page and the SignalR hub, on 127.0.0.1, over in-memory data seeded from
// data.json beside it.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Api
{
    public static class ApiServer
    {
        /// <summary>The seed, as read from data.json; each group of routes takes its part.</summary>
        public static JsonObject Seed { get; private set; }

        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null, PropertyNameCaseInsensitive = true };

        /// <summary>Starts the stand-in on 127.0.0.1 (port 0: a free one) and answers its address, ending in '/'.</summary>
        public static async Task<(WebApplication App, string Url)> Start(int port = 0)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.Services.ConfigureHttpJsonOptions(o => { o.SerializerOptions.PropertyNamingPolicy = null; o.SerializerOptions.PropertyNameCaseInsensitive = true; });
            var app = builder.Build();
            Seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
            var api = app.MapGroup("/api");
            UsuarioRoutes.Map(app, api);
            VideoRoutes.Map(api);
            SolicitacaoRoutes.Map(api);
            HubEndpoint.Map(app);
            await app.StartAsync();
            return (app, app.Urls.First().TrimEnd('/') + "/");
        }

        /// <summary>The seed part named, as a list of T.</summary>
        public static List<T> Load<T>(string name) => Seed[name].Deserialize<List<T>>(Json);
    }
}
