using SQLite;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// Solicitacao: a pickup request, kept online and in the offline store.
    /// </summary>
    public class Solicitacao
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int IdUsuario { get; set; }
        public int IdStatus { get; set; }
        public string Descricao { get; set; }
    }
}
