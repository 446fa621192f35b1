using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;

namespace dalveTro.Contracts.Repository.Offline.Base
{
    /// <summary>
    /// IRepositoryBaseOffline.
    /// </summary>
    public interface IRepositoryBaseOffline<TEntity, TViewObject> : IDisposable
        where TEntity : class
        where TViewObject : class
    {
        /// <summary>
        /// GetAll.
        /// </summary>
        /// <returns></returns>
        IQueryable<TViewObject> GetAll();

        /// <summary>
        /// GetAll.
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        IQueryable<TViewObject> GetAll(Expression<Func<TViewObject, bool>> where);

        /// <summary>
        /// GetAll.
        /// </summary>
        /// <param name="where"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        IOrderedQueryable<TViewObject> GetAll(Expression<Func<TViewObject, bool>> where, Expression<Func<TViewObject, bool>> orderBy);

        /// <summary>
        /// GetBy.
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        IQueryable<TViewObject> GetBy(Expression<Func<TViewObject, bool>> predicate);

        /// <summary>
        /// GetWithPagination.
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <returns></returns>
        IQueryable<TViewObject> GetWithPagination(int skip, int take);

        /// <summary>
        /// GetWithPagination.
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        IQueryable<TViewObject> GetWithPagination(int skip, int take, Expression<Func<TViewObject, bool>> where);

        /// <summary>
        /// GetWithPagination.
        /// </summary>
        /// <param name="skip"></param>
        /// <param name="take"></param>
        /// <param name="where"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        IQueryable<TViewObject> GetWithPagination(int skip, int take, Expression<Func<TViewObject, bool>> where,
            Expression<Func<TViewObject, bool>> orderBy);

        /// <summary>
        /// GetById.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        TEntity GetById(params object[] id);

        /// <summary>
        /// Insert.
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        IEnumerable<TEntity> Insert(IEnumerable<TEntity> entities);

        /// <summary>
        /// Update.
        /// </summary>
        /// <param name="entities"></param>
        /// <returns></returns>
        IEnumerable<TEntity> Update(IEnumerable<TEntity> entities);

        /// <summary>
        /// Insert.
        /// </summary>
        /// <param name="obj"></param>
        TEntity Insert(TEntity obj);

        /// <summary>
        /// Update.
        /// </summary>
        /// <param name="obj"></param>
        TEntity Update(TEntity obj);

        /// <summary>
        /// Destroy.
        /// </summary>
        /// <param name="obj"></param>
        void Delete(TEntity obj);

        /// <summary>
        /// Delete.
        /// </summary>
        /// <param name="obj"></param>
        void Delete(IEnumerable<TEntity> obj);
    }
}
