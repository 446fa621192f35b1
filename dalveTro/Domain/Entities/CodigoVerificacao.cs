/*
 * Holds an Email, a Codigo, a Senha and a Valido flag together as plain data, with no checks.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// CodigoVerificacao.
    /// </summary>
    public class CodigoVerificacao
    {
        public string Email { get; set; }
        public string Codigo { get; set; }
        public string Senha { get; set; }
        public bool Valido { get; set; }
    }
}
