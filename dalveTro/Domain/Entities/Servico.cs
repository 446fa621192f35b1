/*
 * An offer on a request: ServicoRoutes assigns the Id, starts Contratado and Finalizado as false,
 * and lets Finalizado become true only once Contratado is.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// Servico.
    /// </summary>
    public class Servico
    {
        public int Id { get; set; }
        public int IdSolicitacao { get; set; }
        public int IdPickupeiro { get; set; }
        public decimal Valor { get; set; }
        public bool Contratado { get; set; }
        public bool Finalizado { get; set; }
    }
}
