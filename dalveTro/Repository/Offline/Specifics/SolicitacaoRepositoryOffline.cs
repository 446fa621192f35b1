/*
 * Repository that queries rows mapped to SolicitacaoViewObject and writes Solicitacao entities,
 * taking all its query and write logic from the base class over the given local database
 * connection.
 */
namespace dalveTro.Repository.Offline.Specifics
{
    using dalveTro.Contracts.Repository.Offline.LocalDatabase;
    using dalveTro.Repository.Offline.Contracts.Specifics;
    using Domain.Entities;
    using Domain.ViewObjects;
    using Repositories.Base;

    /// <summary>
    /// RepositorySolicitacao.
    /// </summary>
    public sealed class SolicitacaoRepositoryOffline : RepositoryOfflineBase<Solicitacao, SolicitacaoViewObject>,
        ISolicitacaoRepositoryOffline
    {
        #region Fields
        private readonly ILocalDatabaseRepository _localDatabase;
        #endregion

        #region Constructor
        /// <summary>
        /// RepositorySolicitacao
        /// </summary>
        /// <param name="repository">ILocalDatabaseRepository</param>
        public SolicitacaoRepositoryOffline(ILocalDatabaseRepository repository) : base(repository)
        {
            // The base constructor has already read the connection from this same repository by
            // this point.
            _localDatabase = repository;
        }
        #endregion
    }
}
