/*
 * A video as listed to one user: GetVideos returns these for a PesquisarVideosDto carrying
 * idUsuario, and the player view model receives one as its navigation parameter. TempoExecutado is
 * a string, not a number.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// Video.
    /// </summary>
    public class Video
    {
        public int Id { get; set; }
        public int IdCategoria { get; set; }
        public int IdUsuario { get; set; }
        public string Titulo { get; set; }
        public string Descricao { get; set; }
        public string Url { get; set; }
        public string UrlBanner { get; set; }
        public string TempoExecutado { get; set; }
        public bool Favorito { get; set; }
        public int Avaliacao { get; set; }
    }
}
