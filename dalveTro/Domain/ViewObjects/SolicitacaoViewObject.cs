using SQLite;

namespace dalveTro.Domain.ViewObjects
{
    /// <summary>
    /// SolicitacaoViewObject: the rows written as Solicitacao, read back.
    /// </summary>
    [Table(nameof(Entities.Solicitacao))]
    public class SolicitacaoViewObject
    {
        public int Id { get; set; }
        public int IdUsuario { get; set; }
        public int IdStatus { get; set; }
        public string Descricao { get; set; }
    }
}
