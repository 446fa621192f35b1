/*
 * Declares an online ChatContato repository whose extra GetAll takes a user id and a
 * CancellationToken, so the caller can cancel the listing.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace dalveTro.Repository.Online.Contracts.Specifics
{
    public interface IChatRepositoryOnline : IRepositoryBaseOnline<ChatContato>, IDisposable
    {
        Task<IEnumerable<ChatContato>> GetAll(int IdUsuario, CancellationToken cancelToken);
    }
}
