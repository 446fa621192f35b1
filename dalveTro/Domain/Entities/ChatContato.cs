/*
 * Chat contact: ChatRoutes sets IdUsuario to the other party of service IdServico.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// ChatContato.
    /// </summary>
    public class ChatContato
    {
        public int IdServico { get; set; }
        public int IdUsuario { get; set; }
    }
}
