/*
 * Fetches the chat contacts of one user with a single GET to "chat/contatos/{IdUsuario}" and
 * deserializes the reply into a sequence of ChatContato. Only GetAllPath holds a route here; the
 * other four overrides are empty. Every failure, including cancellation, comes back as null rather
 * than as an exception.
 */
using dalveTro.Domain.Entities;
using dalveTro.Repository.Online.Contracts.Specifics;
using dalveTro.Service.Online.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
namespace dalveTro.Repository.Online.Specifics
{
    public class ChatRepositoryOnline:RepositoryBaseOnline<ChatContato>,IChatRepositoryOnline
    {
        public override string GetAllPath
        {
            get { return "chat/contatos"; }
        }

        public override string GetByIdPath
        {
            get { return string.Empty; }
        }

        public override string PostPath
        {
            get { return string.Empty; }
        }

        public override string PutPath
        {
            get { return string.Empty; }
        }

        public override string DeletePath
        {
            get { return string.Empty; }
        }

        public async Task<IEnumerable<ChatContato>> GetAll(int IdUsuario, CancellationToken cancelToken)
        {
            try
            {
                // Disposes this call's own client; each read of _httpClient builds a new one.
                using (var ctx = _httpClient)
                {
                    // The user id becomes the last path segment, e.g. IdUsuario 7 gives
                    // "chat/contatos/7".
                    var path = this.GetAllPath + "/" + IdUsuario;
                    // Cancelling the token makes GetAsync throw, and the catch blocks below turn
                    // that into null, so callers cannot tell a cancelled call from a failed one.
                    var response = await ctx.GetAsync(path, cancelToken);

                    if (response.IsSuccessStatusCode)
                    {
                        using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                        {
                            using (var readStream = new StreamReader(receiveStream))
                            {
                                return JsonConvert.DeserializeObject<IEnumerable<ChatContato>>(readStream.ReadToEndAsync().Result);
                            }
                        }
                    }
                    // TreatException runs inside the try, so anything it throws is also reduced to
                    // null.
                    this.TreatException(response);
                }
                return null;
            }
            catch (HttpRequestException e)
            {
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }

    }
}
