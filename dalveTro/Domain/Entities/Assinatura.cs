/*
 * Plain record of an Id, an IdUsuario, a Plano string and a Pago flag.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// Assinatura.
    /// </summary>
    public class Assinatura
    {
        public int Id { get; set; }
        public int IdUsuario { get; set; }
        public string Plano { get; set; }
        public bool Pago { get; set; }
    }
}
