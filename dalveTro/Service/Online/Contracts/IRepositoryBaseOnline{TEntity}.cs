namespace dalveTro.Service.Online.Contracts
{
    /// <summary>
    /// Single-type form of the contract, using TEntity for both type arguments.
    /// </summary>
    public interface IRepositoryBaseOnline<TEntity> : IRepositoryBaseOnline<TEntity, TEntity> where TEntity : class
    {
    }
}
