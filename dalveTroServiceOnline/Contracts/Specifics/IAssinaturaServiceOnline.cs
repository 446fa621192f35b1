/*
 * Extends the shared service contract for Assinatura with an async Assinar call that returns an
 * Assinatura.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Base;
using System;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Contracts.Specifics
{
    public interface IAssinaturaServiceOnline : IServiceBaseOnline<Assinatura>, IDisposable
    {
        Task<Assinatura> Assinar(Assinatura obj);
    }
}
