/*
 * Declares an online Solicitacao repository that adds per-user totals by status and a detail list
 * filtered by user and an optional status id with cancellation. It also adds photo upload and a
 * list of image strings for a request. GetFotoSolicitacaoSrc is the only synchronous member and
 * builds a string from a request id and a file name.
 */
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace dalveTro.Repository.Online.Contracts.Specifics
{
    public interface ISolicitacaoRepositoryOnline : IRepositoryBaseOnline<Solicitacao>, IDisposable
    {
        #region [Totalizadores de Solicitações]
        Task<IEnumerable<SolicitacaoPorStatus>> GetTotalizadorSolicitacoesUsuario(int id);
        #endregion

        Task<IEnumerable<Solicitacao>> GetDetalhesSolicitacoesUsuario(int idusuario, int? idstatus, CancellationToken cancelToken);

        Task<Boolean> CadastrarImagem(FotosSolicitacaoDto foto);

        Task<IEnumerable<String>> GetImagensSolicitacao(int idSolicitacao);

        String GetFotoSolicitacaoSrc(int idSolicitacao, string file);
    }
}
