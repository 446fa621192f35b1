/*
 * Filter for GetVideos: the view models set either idCategoria or nomeDescricao, always with
 * idUsuario, and leave the other fields at zero or null.
 */
using System;

namespace dalveTro.Domain.Dto
{
    /// <summary>
    /// PesquisarVideosDto.
    /// </summary>
    public class PesquisarVideosDto
    {
        public int idCategoria { get; set; }
        public int idVideo { get; set; }
        public int idUsuario { get; set; }
        public string nomeDescricao { get; set; }
        public int largura { get; set; }
        public int altura { get; set; }
    }
}
