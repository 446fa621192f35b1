/*
 * Service contract for Solicitacao that adds per-status totals for a user, a cancellable detail
 * query with an optional status filter, and image operations for upload, listing and building a
 * source string.
 */
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Base;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Contracts.Specifics
{
    public interface ISolicitacaoServiceOnline : IServiceBaseOnline<Solicitacao>, IDisposable
    {
        Task<IEnumerable<SolicitacaoPorStatus>> GetTotalizadorSolicitacoesUsuario(int id);

        Task<IEnumerable<Solicitacao>> GetDetalhesSolicitacoesUsuario(int idUsuario, int? statusId, CancellationToken cancelToken);

        Task<bool> CadastrarImagem(FotosSolicitacaoDto foto);

        Task<IEnumerable<string>> GetImagensSolicitacao(int idSolicitacao);

        /// <summary>
        /// The only synchronous member; it builds a string for one named file of the given
        /// Solicitacao.
        /// </summary>
        string GetFotoSolicitacaoSrc(int idSolicitacao, string file);
    }
}
