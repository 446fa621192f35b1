/*
 * Declares an online Assinatura repository that adds one asynchronous Assinar call to its base
 * contract.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts;
using System;
using System.Threading.Tasks;

namespace dalveTro.Repository.Online.Contracts.Specifics
{
    public interface IAssinaturaRepositoryOnline : IRepositoryBaseOnline<Assinatura>, IDisposable
    {
        Task<Assinatura> Assinar(Assinatura obj);
    }
}
