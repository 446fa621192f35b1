/*
 * User record. App.User holds the signed-in one, and its Id goes into the video searches, the
 * payment and the reload after paying. Facebook_ID is a long, unlike the string
 * FacebookDetails.Id.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// Usuario.
    /// </summary>
    public class Usuario
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Email { get; set; }
        public string Senha { get; set; }
        public DateTime DataNascimento { get; set; }
        public string Genero { get; set; }
        public string Telefone { get; set; }
        public string Cfp { get; set; }
        public string Voucher { get; set; }
        public long Facebook_ID { get; set; }
        public bool IsAdimplente { get; set; }
        public bool IsExpirado { get; set; }
    }
}
