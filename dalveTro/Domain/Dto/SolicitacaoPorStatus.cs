/*
 * Pairs an IdStatus with an int Total; plain data with no behaviour.
 */
using System;

namespace dalveTro.Domain.Dto
{
    /// <summary>
    /// SolicitacaoPorStatus.
    /// </summary>
    public class SolicitacaoPorStatus
    {
        public int IdStatus { get; set; }
        public int Total { get; set; }
    }
}
