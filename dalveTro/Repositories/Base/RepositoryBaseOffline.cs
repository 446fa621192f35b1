namespace dalveTro.Repositories.Base
{
    using Contracts.Repository.Offline.LocalDatabase;
    using Xamarin.Forms;

    /// <summary>
    /// RepositoryBaseOffline.
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    public abstract class RepositoryBaseOffline<TEntity> :
        RepositoryOfflineBase<TEntity, TEntity>
        where TEntity : class, new()
    {
        /// <summary>
        /// Repositorio.
        /// </summary>
        protected RepositoryBaseOffline()
            : base(DependencyService.Get<ILocalDatabaseRepository>())
        {

        }

        /// <summary>
        /// RepositoryBase.
        /// </summary>
        /// <param name="repository"></param>
        protected RepositoryBaseOffline(ILocalDatabaseRepository repository)
            : base(repository)
        {

        }
    }
}
