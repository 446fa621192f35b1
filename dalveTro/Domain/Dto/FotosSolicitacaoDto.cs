/*
 * Plain data carrier for an int IdSolicitacao and two strings, NomeArquivo and Foto; it holds no
 * logic.
 */
using System;

namespace dalveTro.Domain.Dto
{
    /// <summary>
    /// FotosSolicitacaoDto.
    /// </summary>
    public class FotosSolicitacaoDto
    {
        public int IdSolicitacao { get; set; }
        public string NomeArquivo { get; set; }
        public string Foto { get; set; }
    }
}
