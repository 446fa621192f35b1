/*
 * Sends an Assinatura as JSON to the API's "assinatura" route and returns the server's copy of it.
 * Only PostPath holds a route; the other four path overrides are empty strings, and Assinar is the
 * only request this class sends itself.
 */
using dalveTro.Domain.Entities;
using dalveTro.Repository.Online.Contracts.Specifics;
using dalveTro.Service.Online.Base;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace dalveTro.Repository.Online.Specifics
{
    public class AssinaturaRepositoryOnline:RepositoryBaseOnline<Assinatura>,IAssinaturaRepositoryOnline
    {
        public override string GetAllPath
        {
            get { return string.Empty; }
        }

        public override string GetByIdPath
        {
            get { return string.Empty; }
        }

        public override string PostPath
        {
            get { return "assinatura"; }
        }

        public override string PutPath
        {
            get { return string.Empty; }
        }

        public override string DeletePath
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// On success it returns the deserialized body. On failure it calls TreatException and then
        /// returns null if that call does not throw.
        /// </summary>
        public async Task<Assinatura> Assinar(Assinatura obj)
        {
            try
            {
                // Disposes this call's own client; each read of _httpClient builds a new one.
                using (var ctx = this._httpClient)
                {
                    var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
                    // PostPath is read through the override here, so changing that one property
                    // moves this request.
                    var response = await ctx.PostAsync(this.PostPath, content);

                    if (response.IsSuccessStatusCode)
                    {

                        using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                        {
                            using (var readStream = new StreamReader(receiveStream))
                            {
                                return JsonConvert.DeserializeObject<Assinatura>(readStream.ReadToEndAsync().Result);
                            }
                        }
                    }

                    this.TreatException(response);
                }
                return null;
            }
            catch (HttpRequestException e)
            {
                // Whatever is thrown, including anything from TreatException, reaches the caller
                // as a new HttpRequestException carrying only the message.
                throw new HttpRequestException(e.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }
    }
}
