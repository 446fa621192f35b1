// Stand-in for the back end's request routes (api/solicitacao, api/foto/solicitacao), kept in memory; maps the service and chat routes too.
using System.Text.Json;
using System.Text.Json.Nodes;
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;

namespace Api
{
    public static class SolicitacaoRoutes
    {
        public static readonly List<Solicitacao> Solicitacoes = new List<Solicitacao>();
        private static readonly List<FotosSolicitacaoDto> Fotos = new List<FotosSolicitacaoDto>();
        private static int _ultimoId;

        public static void Map(RouteGroupBuilder api)
        {
            api.MapGet("solicitacao/{id:int}", (int id) =>
            {
                lock (Solicitacoes)
                {
                    var s = Solicitacoes.FirstOrDefault(x => x.Id == id);
                    return s == null ? Results.NotFound() : Results.Json(s, ApiServer.Json);
                }
            });
            // One request or a JSON array of them; answers in the same shape.
            api.MapPost("solicitacao", (JsonNode body) => Gravar(body, s =>
            {
                s.Id = Interlocked.Increment(ref _ultimoId);
                Solicitacoes.Add(s);
                return true;
            }));
            api.MapPut("solicitacao", (JsonNode body) => Gravar(body, s =>
            {
                var i = Solicitacoes.FindIndex(x => x.Id == s.Id);
                if (i < 0) return false;
                Solicitacoes[i] = s;
                return true;
            }));
            api.MapGet("solicitacao/solicitacoes/{idUsuario:int}", (int idUsuario) =>
            {
                lock (Solicitacoes)
                    return Results.Json(Solicitacoes.Where(x => x.IdUsuario == idUsuario).GroupBy(x => x.IdStatus)
                        .Select(g => new SolicitacaoPorStatus { IdStatus = g.Key, Total = g.Count() }).ToList(), ApiServer.Json);
            });
            api.MapGet("solicitacao/solicitacoesdetalhes/{idUsuario:int}/{idStatus:int?}", (int idUsuario, int? idStatus) =>
            {
                lock (Solicitacoes)
                    return Results.Json(Solicitacoes.Where(x => x.IdUsuario == idUsuario && (idStatus == null || x.IdStatus == idStatus)).ToList(), ApiServer.Json);
            });
            api.MapPost("solicitacao/cadastrarimagem", (FotosSolicitacaoDto foto) =>
            {
                lock (Solicitacoes)
                {
                    if (!Solicitacoes.Any(x => x.Id == foto.IdSolicitacao) || string.IsNullOrEmpty(foto.NomeArquivo)) return Results.NotFound();
                    Fotos.Add(foto);
                    return Results.Ok();
                }
            });
            api.MapGet("solicitacao/getimagens/{id:int}", (int id) =>
            {
                lock (Solicitacoes)
                    return Results.Json(Fotos.Where(x => x.IdSolicitacao == id).Select(x => x.NomeArquivo).ToList(), ApiServer.Json);
            });
            // The photo address GetFotoSolicitacaoSrc builds: the kept photo (base64 in Foto) as a file.
            api.MapGet("foto/solicitacao/{id:int}/{file}", (int id, string file) =>
            {
                lock (Solicitacoes)
                {
                    var foto = Fotos.LastOrDefault(x => x.IdSolicitacao == id && x.NomeArquivo == file);
                    return foto == null ? Results.NotFound() : Results.File(Convert.FromBase64String(foto.Foto ?? ""), "image/jpeg");
                }
            });
            ServicoRoutes.Map(api);
            ChatRoutes.Map(api);
        }

        /// <summary>Applies the change to each request the body holds; 404 if any is refused.</summary>
        private static IResult Gravar(JsonNode body, Func<Solicitacao, bool> gravar)
        {
            var lista = body is JsonArray ? body.Deserialize<List<Solicitacao>>(ApiServer.Json) : new List<Solicitacao> { body.Deserialize<Solicitacao>(ApiServer.Json) };
            lock (Solicitacoes)
            {
                if (!lista.All(gravar)) return Results.NotFound();
            }
            return body is JsonArray ? Results.Json(lista, ApiServer.Json) : Results.Json(lista[0], ApiServer.Json);
        }
    }
}
