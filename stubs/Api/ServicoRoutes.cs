// Stand-in for the back end's service routes (api/servico): a pickupeiro's offers for requests, kept in memory.
using dalveTro.Domain.Entities;

namespace Api
{
    public static class ServicoRoutes
    {
        public static readonly List<Servico> Servicos = new List<Servico>();
        private static int _ultimoId;

        public static void Map(RouteGroupBuilder api)
        {
            api.MapPost("servico", (Servico servico) =>
            {
                lock (SolicitacaoRoutes.Solicitacoes)
                {
                    if (!SolicitacaoRoutes.Solicitacoes.Any(x => x.Id == servico.IdSolicitacao)) return Results.NotFound();
                    servico.Id = Interlocked.Increment(ref _ultimoId);
                    servico.Contratado = servico.Finalizado = false;
                    Servicos.Add(servico);
                    return Results.Json(servico, ApiServer.Json);
                }
            });
            api.MapPut("servico/alterarvalor", (Servico servico) => Alterar(servico.Id, s => s.Valor = servico.Valor));
            api.MapPut("servico/contratar/{id:int}", (int id) => Alterar(id, s => s.Contratado = true));
            // Only a contracted service can be finished.
            api.MapPut("servico/finalizarservico/{id:int}", (int id) =>
            {
                lock (SolicitacaoRoutes.Solicitacoes)
                {
                    var s = Servicos.FirstOrDefault(x => x.Id == id);
                    if (s == null) return Results.NotFound();
                    s.Finalizado = s.Contratado;
                    return Results.Json(s.Finalizado, ApiServer.Json);
                }
            });
            // The client has no rating call, so every finished service of the user stays pending.
            api.MapGet("servico/avaliacoespendentes/{idUsuario:int}", (int idUsuario) =>
            {
                lock (SolicitacaoRoutes.Solicitacoes)
                    return Results.Json(Servicos.Where(x => x.Finalizado && (x.IdPickupeiro == idUsuario || Requerente(x) == idUsuario)).ToList(), ApiServer.Json);
            });
            api.MapGet("servico/getbysolicitacaopickupeiro/{idSolicitacao:int}/{idPickupeiro:int}", (int idSolicitacao, int idPickupeiro) =>
            {
                lock (SolicitacaoRoutes.Solicitacoes)
                {
                    var s = Servicos.FirstOrDefault(x => x.IdSolicitacao == idSolicitacao && x.IdPickupeiro == idPickupeiro);
                    return s == null ? Results.NotFound() : Results.Json(s, ApiServer.Json);
                }
            });
        }

        /// <summary>The user who made the service's request.</summary>
        public static int Requerente(Servico servico) => SolicitacaoRoutes.Solicitacoes.First(x => x.Id == servico.IdSolicitacao).IdUsuario;

        private static IResult Alterar(int id, Action<Servico> alterar)
        {
            lock (SolicitacaoRoutes.Solicitacoes)
            {
                var s = Servicos.FirstOrDefault(x => x.Id == id);
                if (s == null) return Results.NotFound();
                alterar(s);
                return Results.Json(s, ApiServer.Json);
            }
        }
    }
}
