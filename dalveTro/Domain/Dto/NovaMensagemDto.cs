/*
 * Input for a new message: ChatRoutes copies IdServico, EnviadaPor and Texto into a Mensagem and
 * adds Id and DataEnvio itself.
 */
using System;

namespace dalveTro.Domain.Dto
{
    /// <summary>
    /// NovaMensagemDto.
    /// </summary>
    public class NovaMensagemDto
    {
        public int IdServico { get; set; }
        public int EnviadaPor { get; set; }
        public string Texto { get; set; }
    }
}
