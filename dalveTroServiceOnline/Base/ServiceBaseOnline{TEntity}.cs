/*
 * Lets an entity type fill both type arguments of the two-parameter service base, passing its
 * repository straight through.
 */
using dalveTro.Service.Online.Contracts;

namespace dalveTro.Service.Online.Base
{
    public abstract class ServiceBaseOnline<TEntity> : ServiceBaseOnline<TEntity, TEntity> where TEntity : class, new()
    {
        protected ServiceBaseOnline(IRepositoryBaseOnline<TEntity> repositoryBase) : base(repositoryBase)
        {
        }
    }
}
