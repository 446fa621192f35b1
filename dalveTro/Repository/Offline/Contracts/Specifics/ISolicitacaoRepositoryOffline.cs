namespace dalveTro.Repository.Offline.Contracts.Specifics
{
    using dalveTro.Contracts.Repository.Offline.Base;
    using Domain.Entities;
    using Domain.ViewObjects;

    /// <summary>
    /// ISolicitacaoRepositoryOffline.
    /// </summary>
    public interface ISolicitacaoRepositoryOffline : IRepositoryBaseOffline<Solicitacao, SolicitacaoViewObject>
    {
    }
}
