// Stand-in for the back end's video catalogue routes (videos/...) and tips (youtube/getall).
using dalveTro.Domain.Entities;

namespace Api
{
    public static class VideoRoutes
    {
        private static List<Video> _videos = new List<Video>();
        private static readonly HashSet<(int, int)> _favoritos = new HashSet<(int, int)>();
        private static readonly Dictionary<(int, int), int> _notas = new Dictionary<(int, int), int>();
        private static readonly Dictionary<(int, int), string> _assistidos = new Dictionary<(int, int), string>();

        private static Video Buscar(int id) => _videos.FirstOrDefault(v => v.Id == id);

        /// <summary>The video as the user sees it: favourite, rating and time watched.</summary>
        private static Video ParaUsuario(Video v, int idUsuario) => v == null ? null : new Video
        {
            Id = v.Id, IdCategoria = v.IdCategoria, IdUsuario = idUsuario, Titulo = v.Titulo, Descricao = v.Descricao, Url = v.Url, UrlBanner = v.UrlBanner,
            Favorito = _favoritos.Contains((idUsuario, v.Id)),
            Avaliacao = _notas.GetValueOrDefault((idUsuario, v.Id)),
            TempoExecutado = _assistidos.GetValueOrDefault((idUsuario, v.Id))
        };

        private static bool Contem(string texto, string parte) => texto != null && texto.Contains(parte, StringComparison.OrdinalIgnoreCase);

        public static void Map(RouteGroupBuilder api)
        {
            var categorias = ApiServer.Load<Categoria>("categorias");
            var dicas = ApiServer.Load<Dica>("dicas");
            _videos = ApiServer.Load<Video>("videos");

            api.MapGet("videos/getall", () => categorias);
            api.MapGet("videos/Pesquisar_Videos", (int idCategoria, int idUsuario, string nomeDescricao) => _videos
                .Where(v => (idCategoria == 0 || v.IdCategoria == idCategoria)
                    && (string.IsNullOrEmpty(nomeDescricao) || Contem(v.Titulo, nomeDescricao) || Contem(v.Descricao, nomeDescricao)))
                .Select(v => ParaUsuario(v, idUsuario)));
            api.MapGet("videos/GetVideo/{id:int}", (int id) => UsuarioRoutes.Ou404(Buscar(id)));
            api.MapGet("videos/Pesquisar_Video", (int idVideo, int idUsuario) => UsuarioRoutes.Ou404(ParaUsuario(Buscar(idVideo), idUsuario)));
            // The next video of the same category, in catalogue order; none after the last.
            api.MapGet("videos/GetProximoVideo/{idVideo:int}/{idUsuario:int}", (int idVideo, int idUsuario) =>
                UsuarioRoutes.Ou404(ParaUsuario(_videos.Where(v => v.IdCategoria == Buscar(idVideo)?.IdCategoria)
                    .SkipWhile(v => v.Id != idVideo).Skip(1).FirstOrDefault(), idUsuario)));
            api.MapGet("videos/Get_Similar", (int idCategoria) => _videos.Where(v => v.IdCategoria == idCategoria));
            api.MapGet("videos/Get_Favoritos", (int idUsuario) => _videos.Where(v => _favoritos.Contains((idUsuario, v.Id))).Select(v => ParaUsuario(v, idUsuario)));
            api.MapGet("videos/Get_Assistidos", (int idUsuario) => _videos.Where(v => _assistidos.ContainsKey((idUsuario, v.Id))).Select(v => ParaUsuario(v, idUsuario)));

            api.MapPost("videos/SetFavoritos", (Favoritos f) =>
            {
                if (Buscar(f.IdVideo) == null)
                    return Results.NotFound();
                if (f.Favorito)
                    _favoritos.Add((f.IdUsuario, f.IdVideo));
                else
                    _favoritos.Remove((f.IdUsuario, f.IdVideo));
                return Results.Ok(true);
            });
            api.MapPost("videos/SetRating", (Avaliacao a) =>
            {
                if (Buscar(a.IdVideo) == null)
                    return Results.NotFound();
                _notas[(a.IdUsuario, a.IdVideo)] = a.Nota;
                return Results.Ok(true);
            });
            api.MapPost("videos/GravaAssistido", (Video v) =>
            {
                if (Buscar(v.Id) == null)
                    return Results.NotFound();
                _assistidos[(v.IdUsuario, v.Id)] = v.TempoExecutado;
                return Results.Ok(true);
            });

            api.MapGet("youtube/getall", () => dicas);
        }
    }
}
