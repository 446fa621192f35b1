/*
 * Generic JSON-over-HTTP client for one REST resource, where subclasses supply five relative
 * paths. Each CRUD method takes a fresh HttpClient from _httpClient and sends the request. On a
 * success status it turns the body into TEntity, or into TViewObject items for GetAll, with
 * Json.NET. Any other status goes to TreatException, which always throws, so a failed call never
 * returns a value. Every exception raised inside a method leaves as a new HttpRequestException
 * carrying only the original message, and calls share no state beyond reading Configuracao.UrlApi.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using dalveTro.Domain.Constants;
using dalveTro.Service.Online.Contracts;
using Newtonsoft.Json;

namespace dalveTro.Service.Online.Base
{
    /// <summary>
    /// TEntity is what GetById, Post and Put send and receive; TViewObject shapes only the list
    /// GetAll returns.
    /// </summary>
    public abstract class RepositoryBaseOnline<TEntity, TViewObject> : IRepositoryBaseOnline<TEntity, TViewObject> where TEntity : class, new() where TViewObject : class, new()
    {

        /// <summary>
        /// Paths are resolved against the client's BaseAddress, and if UrlApi lacks a trailing "/"
        /// its last segment is replaced. GetByIdPath and DeletePath get "/" and the id appended, so
        /// path "p" with id 42 requests "p/42"; PostPath and PutPath are used as given.
        /// </summary>
        public abstract string GetAllPath { get; }
        public abstract string GetByIdPath { get; }

        public abstract string PostPath { get; }
        public abstract string PutPath { get; }

        public abstract string DeletePath { get; }

        /// <summary>
        /// Each read builds a new client and handler, so the caller owns the one it gets, and every
        /// method here disposes it. new Uri throws UriFormatException when Configuracao.UrlApi is
        /// not an absolute URI, and inside the CRUD methods that surfaces as HttpRequestException.
        /// </summary>
        public HttpClient _httpClient
        {
            get {
                var httpClient = new HttpClient(new HttpClientHandler());
                httpClient.BaseAddress = new Uri(Configuracao.UrlApi);
                httpClient.DefaultRequestHeaders.Clear();
                // Asks the server for JSON, the only format the methods below parse.
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                return httpClient;
            }
        }

        protected RepositoryBaseOnline()
        {
            
        }



        public virtual async Task<IEnumerable<TViewObject>> GetAll()
        {
            try
            {
                // Every call disposes the client it takes once the response is in.
                using (HttpClient ctx = this._httpClient)
                {
                    // GetAll reads the body inside the using block, before the client is disposed;
                    // the other methods read it afterwards.
                    var response = await ctx.GetAsync(GetAllPath);

                    if (response.IsSuccessStatusCode)
                    {
                        using (var streamdata = response.Content.ReadAsStreamAsync().Result)
                        {
                            using (var _sReader = new StreamReader(streamdata))
                            {
                                string sObjectjson = await _sReader.ReadToEndAsync();
                                // Json.NET fills an IEnumerable<T> target with a List<T>. A body
                                // of [] gives an empty list, and a body of null gives null, so
                                // callers meet both.
                                return JsonConvert.DeserializeObject<IEnumerable<TViewObject>>(sObjectjson);
                            }
                        }
                    }
                    
                    // TreatException throws for every status, so a non-success response always
                    // ends in an exception here.
                    TreatException(response);
                }
                return null;
            }
            catch (HttpRequestException ex)
            {
                // Exceptions from TreatException arrive here with their text intact, so callers
                // can still tell the 401 and 409 messages apart.
                throw new HttpRequestException(ex.Message);
            }
            catch (Exception e)
            {
                // Anything else, such as a Json.NET error on a malformed body or the
                // UriFormatException from _httpClient, also becomes HttpRequestException. Only the
                // message survives; the original type, inner exception and stack trace are
                // dropped.
                throw new HttpRequestException(e.Message);
            }
        }

        public virtual async Task<TEntity> GetById(int id)
        {
            try
            {
                // id goes through ToString with no range check, so 42 gives "<GetByIdPath>/42" and
                // -1 gives "<GetByIdPath>/-1".
                var url = string.Concat(GetByIdPath, "/", id);

                HttpResponseMessage response;
                // The client is disposed as soon as the response arrives. Reading the body
                // afterwards still works because GetAsync by default buffers the whole content
                // before completing.
                using (HttpClient ctx = this._httpClient)
                {
                    response = await ctx.GetAsync(url);
                }

                if (response.IsSuccessStatusCode)
                {
                    using (var streamdata = response.Content.ReadAsStreamAsync().Result)
                    {
                        using (var _sReader = new StreamReader(streamdata))
                        {
                            string sObjectjson = await _sReader.ReadToEndAsync();
                            // A body of null yields null even on a success status, so a null
                            // result alone does not mean the request failed.
                            return JsonConvert.DeserializeObject<TEntity>(sObjectjson);
                        }
                    }
                }

                TreatException(response);
                return null;
            }
            catch (HttpRequestException ex)
            {
                throw new HttpRequestException(ex.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }

        public virtual async Task<TEntity> Post(TEntity obj)
        {
            try
            {
                // Uses Json.NET defaults: every public property is written, null ones as null, and
                // a null obj is sent as the text null.
                var json = JsonConvert.SerializeObject(obj);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response;
                using (HttpClient ctx = this._httpClient)
                {
                    response = await ctx.PostAsync(PostPath, content);
                }

                if (response.IsSuccessStatusCode)
                {
                    using (var streamdata = response.Content.ReadAsStreamAsync().Result)
                    {
                        using (var _sReader = new StreamReader(streamdata))
                        {
                            string sObjectjson = await _sReader.ReadToEndAsync();
                            return JsonConvert.DeserializeObject<TEntity>(sObjectjson);
                        }
                    }
                }
                
                TreatException(response);
                return null;
            }
            catch (HttpRequestException ex)
            {
                throw new HttpRequestException(ex.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }

        /// <summary>
        /// Posts to the same PostPath as the single-object overload. Only the shapes differ: a JSON
        /// array is sent, and an array must come back or the parse error is rethrown as
        /// HttpRequestException.
        /// </summary>
        public virtual async Task<IEnumerable<TEntity>> Post(IEnumerable<TEntity> obj)
        {
            try
            {
                var json = JsonConvert.SerializeObject(obj);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response;
                using (HttpClient ctx = this._httpClient)
                {
                    response = await ctx.PostAsync(PostPath, content);
                }

                if (response.IsSuccessStatusCode)
                {
                    using (var streamdata = response.Content.ReadAsStreamAsync().Result)
                    {
                        using (var _sReader = new StreamReader(streamdata))
                        {
                            string sObjectjson = await _sReader.ReadToEndAsync();
                            return JsonConvert.DeserializeObject<IEnumerable<TEntity>>(sObjectjson);
                        }
                    }
                }

                TreatException(response);
                return null;
            }
            catch (HttpRequestException ex)
            {
                throw new HttpRequestException(ex.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }

        public virtual async Task<TEntity> Put(TEntity obj)
        {
            try
            {
                var json = JsonConvert.SerializeObject(obj);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response;
                using (HttpClient ctx = this._httpClient)
                {
                    // PutPath carries no id, so the server can identify the record only from the
                    // serialized body.
                    response = await ctx.PutAsync(PutPath, content);
                }

                if (response.IsSuccessStatusCode)
                {
                    using (var streamdata = response.Content.ReadAsStreamAsync().Result)
                    {
                        using (var _sReader = new StreamReader(streamdata))
                        {
                            string sObjectjson = await _sReader.ReadToEndAsync();
                            return JsonConvert.DeserializeObject<TEntity>(sObjectjson);
                        }
                    }
                }
                
                TreatException(response);
                return null;
            }
            catch (HttpRequestException ex)
            {
                throw new HttpRequestException(ex.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }

        public virtual async Task<IEnumerable<TEntity>> Put(IEnumerable<TEntity> obj)
        {
            try
            {
                var json = JsonConvert.SerializeObject(obj);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response;
                using (HttpClient ctx = this._httpClient)
                {
                    response = await ctx.PutAsync(PutPath, content);
                }

                if (response.IsSuccessStatusCode)
                {
                    using (var streamdata = response.Content.ReadAsStreamAsync().Result)
                    {
                        using (var _sReader = new StreamReader(streamdata))
                        {
                            string sObjectjson = await _sReader.ReadToEndAsync();
                            return JsonConvert.DeserializeObject<IEnumerable<TEntity>>(sObjectjson);
                        }
                    }
                }

                TreatException(response);
                return null;
            }
            catch (HttpRequestException ex)
            {
                throw new HttpRequestException(ex.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }

        /// <summary>
        /// Synchronous and not virtual, it blocks on DeleteAsync(...).Result and returns nothing.
        /// Through .Result a network failure arrives wrapped in AggregateException, so the general
        /// catch rethrows the wrapper's message rather than the inner one.
        /// </summary>
        public void Delete(int id)
        {
            try
            {
                var url = string.Concat(DeletePath, "/", id);

                HttpResponseMessage response;
                using (HttpClient ctx = this._httpClient)
                {
                    response = ctx.DeleteAsync(url).Result;
                }

                // Only the status matters here; the response body is never read.
                if (!response.IsSuccessStatusCode)
                {
                    TreatException(response);
                }
            }
            catch (HttpRequestException ex)
            {
                throw new HttpRequestException(ex.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }
        /// <summary>
        /// Turns a response into an exception and never returns. 401 and 409 get fixed messages,
        /// and every other status, such as 404 or 500, gets the generic retry message. The 409 text
        /// speaks of an already registered e-mail whatever endpoint was called.
        /// </summary>
        public void TreatException(HttpResponseMessage response)
        {
            if(response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new HttpRequestException("401 - Usuário não autorizado");
            }
            if (response.StatusCode == HttpStatusCode.Conflict)
            {
                throw new HttpRequestException("409 - E-mail já cadastrado");
            }
            throw new HttpRequestException("Ocorreu um erro na solicitação, tente novamente");
        }

        /// <summary>
        /// Releases nothing, because the class keeps no fields or clients between calls; it only
        /// calls GC.SuppressFinalize.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

    }
}
