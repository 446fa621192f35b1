/*
 * Declares an online Mensagem repository that adds a GetAll filtered by a service id and an
 * asynchronous Enviar returning a Mensagem.
 */
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Repository.Online.Contracts.Specifics
{
    public interface IMensagemRepositoryOnline : IRepositoryBaseOnline<Mensagem>, IDisposable
    {
        Task<IEnumerable<Mensagem>> GetAll(int IdServico);

        Task<Mensagem> Enviar(Mensagem obj);
    }
}
