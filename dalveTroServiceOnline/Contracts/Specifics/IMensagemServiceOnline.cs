/*
 * Service contract for Mensagem that adds a GetAll overload keyed by a service id and an async
 * Enviar operation.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Contracts.Specifics
{
	public interface IMensagemServiceOnline : IServiceBaseOnline<Mensagem>, IDisposable
	{
		Task<IEnumerable<Mensagem>> GetAll(int IdServico);

        Task<Mensagem> Enviar(Mensagem obj);
	}
}
