/*
 * Payment request body: DadosCartaoViewModel fills every field from its form, takes SessionId from
 * GetPaymentSession and passes the result to Pagar. Expiry month and year stay strings, with the
 * month zero-padded to two digits.
 */
using System;

namespace dalveTro.Domain.Dto
{
    /// <summary>
    /// TransacaoCCPagSeguroDto.
    /// </summary>
    public class TransacaoCCPagSeguroDto
    {
        public string SessionId { get; set; }
        public int IdUsuario { get; set; }
        public string NomeTitular { get; set; }
        public DateTime DataNascimento { get; set; }
        public string CPF { get; set; }
        public string NumeroCartao { get; set; }
        public string CVV { get; set; }
        public string MesValidade { get; set; }
        public string AnoValidade { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string Estado { get; set; }
        public string CEP { get; set; }
        public string Telefone { get; set; }
    }
}
