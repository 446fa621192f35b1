/*
 * Dica service contract that adds only IDisposable to IServiceBaseOnline<Dica>.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Base;
using System;

namespace dalveTro.Service.Online.Contracts.Specifics
{
    public interface IDicaServiceOnline : IServiceBaseOnline<Dica>, IDisposable
    {
    }
}
