/*
 * Declares an online Servico repository that adds asynchronous calls keyed by int ids: a per-user
 * list, a lookup by solicitacao and pickupeiro ids, a bool-returning FinalizarServico and
 * ContratarServico.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Repository.Online.Contracts.Specifics
{
    public interface IServicoRepositoryOnline : IRepositoryBaseOnline<Servico>, IDisposable
    {
        Task<IEnumerable<Servico>> GetAvaliacoesPendentesUsuario(int id);

        Task<Servico> GetBySolicitacaoPickupeiro(int solicitacaoId, int pickupeiroId);

        Task<Boolean> FinalizarServico(int IdServico);

        Task<Servico> ContratarServico(int servicoId);
    }
}
