/*
 * Gives ChatContato a service over ServiceBaseOnline whose only addition is a per-user GetAll that
 * forwards to IChatRepositoryOnline. The repository passed in serves both the base class and a
 * typed field for that call.
 */
using dalveTro.Domain.Entities;
using dalveTro.Repository.Online.Contracts.Specifics;
using dalveTro.Service.Online.Base;
using dalveTro.Service.Online.Contracts.Specifics;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Specifics
{
    public class ChatServiceOnline : dalveTro.Service.Online.Base.ServiceBaseOnline<ChatContato>, IChatServiceOnline
    {
        /// <summary>
        /// Same object as the base repository, kept typed so GetAll(int, CancellationToken) can be
        /// called.
        /// </summary>
        private IChatRepositoryOnline _repositoryBase;
        public ChatServiceOnline(IChatRepositoryOnline repositoryBase) : base(repositoryBase)
        {
            this._repositoryBase = repositoryBase;
        }


        public async Task<IEnumerable<ChatContato>> GetAll(int IdUsuario, CancellationToken cancelToken)
        {
            // IdUsuario and cancelToken go through unchanged, so cancellation takes effect only as
            // far as the repository honours the token.
            return await _repositoryBase.GetAll(IdUsuario, cancelToken);
        }

        internal override bool AddUpdateValidation(ChatContato obj)
        {
            throw new NotImplementedException();
        }

        internal override bool AddUpdateValidation(IEnumerable<ChatContato> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(IEnumerable<ChatContato> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(ChatContato obj)
        {
            throw new NotImplementedException();
        }

        internal override bool ReadValidation()
        {
            throw new NotImplementedException();
        }
    }
}
