/*
 * Declares the CRUD contract that RepositoryBaseOnline implements. GetAll returns TViewObject
 * items, the other calls work with TEntity singly or as a sequence, and Delete alone is
 * synchronous with no result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Contracts
{
    public interface IRepositoryBaseOnline<TEntity, TViewObject> : IDisposable where TEntity : class where TViewObject : class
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
