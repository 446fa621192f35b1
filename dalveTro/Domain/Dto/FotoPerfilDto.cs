/*
 * Plain data carrier pairing an int IdUsuario with a string Foto, with no logic.
 */
using System;

namespace dalveTro.Domain.Dto
{
    /// <summary>
    /// FotoPerfilDto.
    /// </summary>
    public class FotoPerfilDto
    {
        public int IdUsuario { get; set; }
        public string Foto { get; set; }
    }
}
