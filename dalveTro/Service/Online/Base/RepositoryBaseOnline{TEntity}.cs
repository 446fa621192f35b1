/*
 * Single-type shorthand for the two-parameter online repository base, passing TEntity as both type
 * arguments.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts;

namespace dalveTro.Service.Online.Base
{
    public abstract class RepositoryBaseOnline<TEntity> : RepositoryBaseOnline<TEntity, TEntity> where TEntity : class, new()
    {
    }
}
