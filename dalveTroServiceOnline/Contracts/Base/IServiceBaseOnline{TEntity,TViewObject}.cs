/*
 * Contract for the generic online services: GetAll returns view objects, GetById and the writes
 * use entities, writes accept single items or collections, and implementers must be disposable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Contracts.Base
{
	public interface IServiceBaseOnline<TEntity, TViewObject> : IDisposable
		where TEntity : class
		where TViewObject : class
	{
		Task<IEnumerable<TViewObject>> GetAll();
		Task<IEnumerable<TEntity>> Post(IEnumerable<TEntity> obj);
		Task<IEnumerable<TEntity>> Put(IEnumerable<TEntity> obj);
		Task<TEntity> GetById(int id);
		Task<TEntity> Post(TEntity obj);
		Task<TEntity> Put(TEntity obj);
		void Delete(int id);
	}
}
