/*
 * An Id and a Nome; DetailCategoriaViewModel filters videos by this Id.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// Categoria.
    /// </summary>
    public class Categoria
    {
        public int Id { get; set; }
        public string Nome { get; set; }
    }
}
