/*
 * Service contract for Servico that adds GetAvaliacoesPendentesUsuario by user id, a lookup by
 * solicitacaoId and pickupeiroId, FinalizarServico returning a bool, and ContratarServico
 * returning the Servico.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Contracts.Specifics
{
	public interface IServicoServiceOnline : IServiceBaseOnline<Servico>, IDisposable
	{
		Task<IEnumerable<Servico>> GetAvaliacoesPendentesUsuario(int id);

		Task<Servico> GetBySolicitacaoPickupeiro(int solicitacaoId, int pickupeiroId);

        Task<bool> FinalizarServico(int IdServico);

        Task<Servico> ContratarServico(int servicoId);
    }
}
