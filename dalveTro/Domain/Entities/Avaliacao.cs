/*
 * Ties an IdVideo and an IdUsuario to an int Nota; no range is enforced here.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// Avaliacao.
    /// </summary>
    public class Avaliacao
    {
        public int IdVideo { get; set; }
        public int IdUsuario { get; set; }
        public int Nota { get; set; }
    }
}
