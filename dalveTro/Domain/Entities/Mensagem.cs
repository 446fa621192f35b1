/*
 * A chat message: ChatRoutes numbers Id in send order, stamps DataEnvio with the server's local
 * time and lists messages by IdServico.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// Mensagem.
    /// </summary>
    public class Mensagem
    {
        public int Id { get; set; }
        public int IdServico { get; set; }
        public int EnviadaPor { get; set; }
        public string Texto { get; set; }
        public DateTime DataEnvio { get; set; }
    }
}
