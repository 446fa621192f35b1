namespace dalveTro.Service.Online.Contracts.Base
{
	/// <summary>
	/// Single-type form of the contract, using TEntity for both type arguments.
	/// </summary>
	public interface IServiceBaseOnline<TEntity> : IServiceBaseOnline<TEntity, TEntity> where TEntity : class
	{
	}
}
