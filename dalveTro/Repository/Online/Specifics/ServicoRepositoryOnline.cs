/*
 * Sends the service actions of the remote API and parses their JSON replies with Json.NET. Each
 * method builds a relative route from one of the path properties plus ids as path segments, then
 * sends one GET or PUT through a client taken from the inherited _httpClient. The using block
 * disposes that client when the method ends. The two readers turn every failure into null, while
 * the finalize and contract actions rethrow every failure as a new HttpRequestException. A
 * non-success status is handed to the inherited TreatException, and what the caller then gets
 * depends on whether that call throws.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Base;
using dalveTro.Repository.Online.Contracts.Specifics;

namespace dalveTro.Repository.Online.Specifics
{
    /// <summary>
    /// Service repository: posts and value changes go through the base routes, the review and
    /// contract actions through the paths below.
    /// </summary>
    public class ServicoRepositoryOnline : RepositoryBaseOnline<Servico>, IServicoRepositoryOnline
    {
        #region properties

        /// <summary>
        /// Empty, like DeletePath and GetAllPath, so no get-by-id, delete or list route is set for
        /// this repository.
        /// </summary>
        public override string GetByIdPath
        {
            get { return string.Empty; }
        }

        public override string PostPath
        {
            // Base post route; every specific path below also starts with this segment followed by
            // a slash.
            get { return "servico"; }
        }

        public override string PutPath
        {
            // Base PUT route, used to change a service's value.
            get { return "servico/alterarvalor"; }
        }

        public override string DeletePath
        {
            get { return string.Empty; }
        }

        public override string GetAllPath
        {
            get
            {
                return string.Empty;
            }
        }

        public string GetAvaliacoesPath
        {
            get { return "servico/avaliacoes"; }
        }

        public string GetAvaliarPath
        {
            get { return "servico/avaliar"; }
        }

        public string GetAvaliacoesPendentesPath
        {
            // Read by GetAvaliacoesPendentesUsuario, which appends the id as one more segment.
            get { return "servico/avaliacoespendentes"; }
        }

        public string GetBySolicitacaoPickupeiroPath
        {
            get { return "servico/getbysolicitacaopickupeiro"; }
        }

        public string ContratarServicoPath
        {
            get { return "servico/contratar"; }
        }

        public string FinalizarServicoPath
        {
            get { return "servico/finalizarservico"; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Pending reviews for the given id; null on any failure.
        /// </summary>
        public async Task<IEnumerable<Servico>> GetAvaliacoesPendentesUsuario(int id)
        {
            // Stays null unless a success response is parsed, so null covers both failures and a
            // body that is JSON null.
            IEnumerable<Servico> servicos = null;

            try
            {
                // Disposes this call's own client, like the other reading methods.
                using (HttpClient ctx = _httpClient)
                {
                    // Relative URI, e.g. id 5 gives "servico/avaliacoespendentes/5".
                    string stringUri = GetAvaliacoesPendentesPath + "/" + id;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // Json.NET parses the whole body here; a body that is not a JSON
                                // array of services throws, and the second catch turns that into
                                // null.
                                servicos = JsonConvert.DeserializeObject<IEnumerable<Servico>>(resultado);
                            }
                        }
                    }
                    else
                    {
                        // If TreatException throws, the catches below return null; if it returns,
                        // servicos is still null, so the result is the same either way.
                        TreatException(message);
                    }
                }

                return servicos;
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (System.Exception)
            {
                // Catches everything else as well, such as JSON errors, timeouts and anything
                // TreatException throws, all giving the same null.
                return null;
            }
        }

        /// <summary>
        /// Ids are path segments in the order request, then the other party:
        /// ".../getbysolicitacaopickupeiro/3/9".
        /// </summary>
        public async Task<Servico> GetBySolicitacaoPickupeiro(int solicitacaoId, int pickupeiroId)
        {
            Servico servico = null;

            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    string stringUri = GetBySolicitacaoPickupeiroPath + "/" + solicitacaoId + "/" + pickupeiroId;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // A body of JSON null also yields null, so the caller can't tell
                                // it apart from a failed call.
                                servico = JsonConvert.DeserializeObject<Servico>(resultado);
                            }
                        }
                    }
                    else
                    {
                        // Whether or not this throws, the method ends up returning null.
                        TreatException(message);
                    }
                }

                return servico;
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// PUT with no body; returns the server's JSON boolean, false after a non-success status if
        /// TreatException returns, and throws HttpRequestException on errors.
        /// </summary>
        public async Task<bool> FinalizarServico(int IdServico)
        {
            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    // The id travels only in the path, e.g. IdServico 14 gives
                    // "servico/finalizarservico/14".
                    string stringUri = FinalizarServicoPath + "/" + IdServico;

                    HttpResponseMessage message = await ctx.PutAsync(stringUri, null);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // Any body other than a JSON boolean throws here, and the second
                                // catch rethrows it as HttpRequestException.
                                return JsonConvert.DeserializeObject<bool>(resultado);
                            }
                        }
                    }
                    else
                    {
                        TreatException(message);
                    }
                }

                // Reached only when the status was not a success and TreatException did not throw.
                return false;
            }
            catch (HttpRequestException h)
            {
                // Callers see only HttpRequestException from this method, whatever the original
                // exception type was.
                throw new HttpRequestException(h.Message);
            }
            catch (System.Exception e)
            {
                // Covers JSON errors and whatever TreatException throws, each rewrapped with its
                // message alone.
                throw new HttpRequestException(e.Message);
            }
        }

        /// <summary>
        /// PUT with no body; returns the contracted service, or null on a non-success status;
        /// errors are rethrown as HttpRequestException.
        /// </summary>
        public async Task<Servico> ContratarServico(int servicoId)
        {
            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    // E.g. servicoId 6 gives "servico/contratar/6".
                    string stringUri = ContratarServicoPath + "/" + servicoId;

                    HttpResponseMessage message = await ctx.PutAsync(stringUri, null);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // A JSON null body returns null, the same value the non-success
                                // branch returns.
                                return JsonConvert.DeserializeObject<Servico>(resultado);
                            }
                        }
                    }
                    else
                    {
                        // Anything TreatException throws leaves through the catches below,
                        // rewrapped as HttpRequestException.
                        TreatException(message);
                        // The explicit return is needed here because there is no return after the
                        // using block.
                        return null;
                    }


                }
            }
            catch (HttpRequestException h)
            {
                throw new HttpRequestException(h.Message);
            }
            catch (System.Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }

        #endregion
    }
}
