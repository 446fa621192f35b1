/*
 * Dica repository contract that adds only IDisposable to IRepositoryBaseOnline<Dica>.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts;
using System;

namespace dalveTro.Repository.Online.Contracts.Specifics
{
    public interface IDicaRepositoryOnline : IRepositoryBaseOnline<Dica>, IDisposable
    {
    }
}
