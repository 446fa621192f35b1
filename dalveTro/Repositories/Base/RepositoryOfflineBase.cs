namespace dalveTro.Repositories.Base
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Contracts.Repository.Offline.Base;
    using Contracts.Repository.Offline.LocalDatabase;
    using SQLite.Net.Async;
    using Xamarin.Forms;

    /// <summary>
    /// RepositoryOfflineBase.
    /// </summary>
    /// <typeparam name="TEntity"></typeparam>
    /// <typeparam name="TViewObject"></typeparam>
    public abstract class RepositoryOfflineBase<TEntity, TViewObject> : IRepositoryBaseOffline<TEntity, TViewObject>
        where TEntity : class, new()
        where TViewObject : class, new()
    {
        #region Fields
        private readonly SQLiteAsyncConnection _connection;
        #endregion

        #region Constructors
        /// <summary>
        /// Repositorio.
        /// </summary>
        protected RepositoryOfflineBase()
            : this(DependencyService.Get<ILocalDatabaseRepository>())
        {

        }

        /// <summary>
        /// RepositoryBase.
        /// </summary>
        /// <param name="repository"></param>
        protected RepositoryOfflineBase(ILocalDatabaseRepository repository)
        {
            // The connection is read once here, so every repository built from the same local
            // database shares its connection.
            _connection = repository.Connection;
        }
        #endregion

        #region IRepositoryBaseOffline
        /// <summary>
        /// GetAll.
        /// </summary>
        /// <returns></returns>
        public virtual IQueryable<TViewObject> GetAll()
        {
            // Loads every row of the view object table into memory and blocks until done. The
            // filtering, sorting and paging methods below all run as LINQ to Objects over this
            // list, not as SQL.
            var result = _connection
                .Table<TViewObject>()
                .ToListAsync()
                .Result;

            return result.AsQueryable();
        }

        /// <summary>
        /// GetAll.
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        public virtual IQueryable<TViewObject> GetAll(Expression<Func<TViewObject, bool>> @where)
        {
            return GetBy(where);
        }

        /// <summary>
        /// GetAll.
        /// </summary>
        /// <param name="where"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public virtual IOrderedQueryable<TViewObject> GetAll(
            Expression<Func<TViewObject, bool>> @where,
            Expression<Func<TViewObject, bool>> orderBy)
        {
            // The sort key is the boolean result of orderBy, so rows where it is false come before
            // rows where it is true.
            return GetBy(where).OrderBy(orderBy);
        }

        /// <summary>
        /// GetBy.
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public virtual IQueryable<TViewObject> GetBy(Expression<Func<TViewObject, bool>> predicate)
        {
            return GetAll().Where(predicate);
        }

        /// <summary>
        /// GetById.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual TEntity GetById(params object[] id)
        {
            // The first id value is passed to FindAsync as the primary key. The call blocks until
            // the lookup finishes.
            return _connection
                .FindAsync<TEntity>(id[0])
                .Result;
        }

        /// <summary>
        /// GetWithPagination.
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <returns></returns>
        public virtual IQueryable<TViewObject> GetWithPagination(int skip, int take)
        {
            // Skip is applied before Take, so skip 20 and take 10 return rows 21 to 30 in table
            // order. A skip past the end gives an empty result.
            return GetAll()
                .Skip(skip)
                .Take(take);
        }

        /// <summary>
        /// GetWithPagination.
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        public virtual IQueryable<TViewObject> GetWithPagination(int skip, int take, Expression<Func<TViewObject, bool>> @where)
        {
            return GetBy(where)
                .Skip(skip)
                .Take(take);
        }

        /// <summary>
        /// GetWithPagination.
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <param name="where"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public virtual IQueryable<TViewObject> GetWithPagination(
            int skip,
            int take,
            Expression<Func<TViewObject, bool>> @where,
            Expression<Func<TViewObject, bool>> orderBy)
        {
            // Filter, then order, then page. Paging after ordering keeps pages consistent with the
            // sort.
            return GetBy(where)
                .OrderBy(orderBy)
                .Skip(skip)
                .Take(take);
        }

        /// <summary>
        /// Insert.
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        public virtual IEnumerable<TEntity> Insert(IEnumerable<TEntity> entities)
        {
            // Runs eagerly: every entity is inserted, one after another, before the list of them
            // is returned.
            var inserted = new List<TEntity>();
            foreach (var entity in entities)
            {
                _connection.InsertAsync(entity).Wait();
                inserted.Add(entity);
            }
            return inserted;
        }

        /// <summary>
        /// Update.
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        public virtual IEnumerable<TEntity> Update(IEnumerable<TEntity> entities)
        {
            // Runs eagerly, in the same way as the batch insert.
            var updated = new List<TEntity>();
            foreach (var entity in entities)
            {
                _connection.UpdateAsync(entity).Wait();
                updated.Add(entity);
            }
            return updated;
        }

        /// <summary>
        /// Insert.
        /// </summary>
        /// <param name="obj"></param>
        public virtual TEntity Insert(TEntity obj)
        {
            // Returns the same instance that was passed in, after the insert has completed.
            _connection.InsertAsync(obj).Wait();

            return obj;
        }

        /// <summary>
        /// Update.
        /// </summary>
        /// <param name="obj"></param>
        public virtual TEntity Update(TEntity obj)
        {
            _connection.UpdateAsync(obj).Wait();

            return obj;
        }

        /// <summary>
        /// Destroy.
        /// </summary>
        /// <param name="obj"></param>
        public virtual void Delete(TEntity obj)
        {
            _connection.DeleteAsync(obj).Wait();
        }

        /// <summary>
        /// Delete.
        /// </summary>
        /// <param name="entities"></param>
        public virtual void Delete(IEnumerable<TEntity> entities)
        {
            // Runs eagerly. Each delete finishes before the next starts, so an exception leaves
            // the later entities in place.
            foreach (var entity in entities)
            {
                _connection.DeleteAsync(entity).Wait();
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Dispose.
        /// </summary>
        public virtual void Dispose()
        {
            // The repository holds no disposable fields here, so this only suppresses
            // finalization.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
