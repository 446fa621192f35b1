// Stand-in for the back end's chat routes (api/chat): contacts from the services, messages kept in memory.
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;

namespace Api
{
    public static class ChatRoutes
    {
        private static readonly List<Mensagem> Mensagens = new List<Mensagem>();
        private static int _ultimoId;

        public static void Map(RouteGroupBuilder api)
        {
            // For each service the user takes part in, the other party.
            api.MapGet("chat/contatos/{idUsuario:int}", (int idUsuario) =>
            {
                lock (SolicitacaoRoutes.Solicitacoes)
                    return Results.Json(ServicoRoutes.Servicos
                        .Select(s => new { Servico = s, Requerente = ServicoRoutes.Requerente(s) })
                        .Where(x => x.Servico.IdPickupeiro == idUsuario || x.Requerente == idUsuario)
                        .Select(x => new ChatContato { IdServico = x.Servico.Id, IdUsuario = x.Servico.IdPickupeiro == idUsuario ? x.Requerente : x.Servico.IdPickupeiro })
                        .ToList(), ApiServer.Json);
            });
            api.MapGet("chat/mensagens/{idServico:int}", (int idServico) =>
            {
                lock (SolicitacaoRoutes.Solicitacoes)
                    return Results.Json(Mensagens.Where(x => x.IdServico == idServico).OrderBy(x => x.Id).ToList(), ApiServer.Json);
            });
            api.MapPost("chat/mensagens/enviar", (NovaMensagemDto nova) =>
            {
                lock (SolicitacaoRoutes.Solicitacoes)
                {
                    if (!ServicoRoutes.Servicos.Any(x => x.Id == nova.IdServico)) return Results.NotFound();
                    var mensagem = new Mensagem { Id = ++_ultimoId, IdServico = nova.IdServico, EnviadaPor = nova.EnviadaPor, Texto = nova.Texto, DataEnvio = DateTime.Now };
                    Mensagens.Add(mensagem);
                    return Results.Json(mensagem, ApiServer.Json);
                }
            });
        }
    }
}
