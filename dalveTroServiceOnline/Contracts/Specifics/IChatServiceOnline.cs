/*
 * Service contract for ChatContato that adds a GetAll overload filtered by a user id and
 * cancellable through a CancellationToken.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Base;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Contracts.Specifics
{
	public interface IChatServiceOnline : IServiceBaseOnline<ChatContato>, IDisposable
	{
        Task<IEnumerable<ChatContato>> GetAll(int IdUsuario, CancellationToken cancelToken);
    }
}
