/*
 * An Id with a Titulo and a Url string, served through the Dica service and repository contracts.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// Dica.
    /// </summary>
    public class Dica
    {
        public int Id { get; set; }
        public string Titulo { get; set; }
        public string Url { get; set; }
    }
}
