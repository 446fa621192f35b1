/*
 * Generic service base that passes each CRUD call on to the repository given to its constructor.
 * Single and batch Post and Put first check their input with the abstract AddUpdateValidation
 * hook, while the reads and Delete go straight to the repository. Each public method catches
 * repository errors and throws them again. A ConflictException becomes a new ConflictException,
 * and any other error becomes a plain Exception, keeping only the message. Subclasses supply the
 * validation hooks, and the repository is the only state the class holds.
 */
using dalveTro.Infra.Cross.Utils.ExceptionTreatment;
using dalveTro.Service.Online.Contracts;
using dalveTro.Service.Online.Contracts.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Base
{
	public abstract class ServiceBaseOnline<TEntity, TViewObject> : IServiceBaseOnline<TEntity, TViewObject> where TEntity : class, new() where TViewObject : class, new()
	{
		/// <summary>
		/// Set once in the constructor and used by every operation; it is not null-checked.
		/// </summary>
		private readonly IRepositoryBaseOnline<TEntity, TViewObject> _repositoryBase;
		/// <summary>
		/// Returning false rejects a write: Post and Put then give null and the repository is never
		/// called.
		/// </summary>
		internal abstract bool AddUpdateValidation(TEntity obj);
		internal abstract bool AddUpdateValidation(IEnumerable<TEntity> obj);
		internal abstract bool DeleteValidation(IEnumerable<TEntity> obj);
		internal abstract bool DeleteValidation(TEntity obj);
		internal abstract bool ReadValidation();
		protected ServiceBaseOnline(IRepositoryBaseOnline<TEntity, TViewObject> repositoryBase)
		{
			_repositoryBase = repositoryBase;
		}
		public virtual async Task<IEnumerable<TViewObject>> GetAll()
		{
			try
			{
				return await _repositoryBase.GetAll();
			}
			catch (ConflictException e)
			{
				// A fresh exception is thrown, so the original stack trace is lost, but callers
				// can still catch ConflictException by type.
				throw new ConflictException(e.Message);
			}
			catch (Exception e)
			{
				// Every other error type is flattened to System.Exception, so callers cannot tell
				// the kinds apart by type.
				throw new Exception(e.Message);
			}
		}
		public virtual async Task<TEntity> GetById(int id)
		{
			try
			{
				return await _repositoryBase.GetById(id);
			}
			catch (ConflictException e)
			{
				throw new ConflictException(e.Message);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
		}
		public async Task<TEntity> Post(TEntity obj)
		{
			try
			{
				// Example: if validation returns false the task completes with null and nothing is
				// saved; if it returns true, the repository's result is returned.
				return AddUpdateValidation(obj) ? await _repositoryBase.Post(obj) : null;
			}
			catch (ConflictException e)
			{
				throw new ConflictException(e.Message);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
		}
		public async Task<IEnumerable<TEntity>> Post(IEnumerable<TEntity> obj)
		{
			try
			{
				// The collection is judged as a whole, so one rejection returns null for the
				// entire batch.
				return AddUpdateValidation(obj) ? await _repositoryBase.Post(obj) : null;
			}
			catch (ConflictException e)
			{
				throw new ConflictException(e.Message);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
		}
		public async Task<TEntity> Put(TEntity obj)
		{
			try
			{
				return AddUpdateValidation(obj) ? await _repositoryBase.Put(obj) : null;
			}
			catch (ConflictException e)
			{
				throw new ConflictException(e.Message);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
		}
		public async Task<IEnumerable<TEntity>> Put(IEnumerable<TEntity> obj)
		{
			try
			{
				return AddUpdateValidation(obj) ? await _repositoryBase.Put(obj) : null;
			}
			catch (ConflictException e)
			{
				throw new ConflictException(e.Message);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
		}
		public void Delete(int id)
		{
			try
			{
				_repositoryBase.Delete(id);
			}
			catch (ConflictException e)
			{
				throw new ConflictException(e.Message);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
		}

		public void Dispose()
		{
			// Only suppresses finalization; the repository is not disposed here.
			GC.SuppressFinalize(this);
		}
	}
}
