/*
 * Links an IdVideo and an IdUsuario to a Favorito flag; plain data with no logic.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// Favoritos.
    /// </summary>
    public class Favoritos
    {
        public int IdVideo { get; set; }
        public int IdUsuario { get; set; }
        public bool Favorito { get; set; }
    }
}
