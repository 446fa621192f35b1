/*
 * Sends the service-request actions of the remote API, and also lists a request's images and
 * registers new ones. Each request method builds a relative route from a path property and ids,
 * sends one request through a client taken from _httpClient, and lets the using block dispose that
 * client afterwards. Json.NET reads every response body and writes the one request body. The
 * readers return null on any failure, and two of them never call TreatException, so a non-success
 * status gives null silently; CadastrarImagem instead rethrows failures as HttpRequestException.
 * GetFotoSolicitacaoSrc makes no request and only joins the configured API URL with a photo path.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Base;
using dalveTro.Domain.Dto;
using dalveTro.Repository.Online.Contracts.Specifics;

namespace dalveTro.Repository.Online.Specifics
{
    /// <summary>
    /// Service-request repository; also lists request photos and builds their URLs.
    /// </summary>
    public class SolicitacaoRepositoryOnline : RepositoryBaseOnline<Solicitacao>, ISolicitacaoRepositoryOnline
    {
        #region Properties

        public override string GetByIdPath
        {
            // Get-by-id, post and put all share this one segment; only the delete route is empty.
            get { return "solicitacao"; }
        }

        public override string PostPath
        {
            get { return "solicitacao"; }
        }

        public override string PutPath
        {
            get { return "solicitacao"; }
        }

        public override string DeletePath
        {
            get { return string.Empty; }
        }

        public override string GetAllPath
        {
            // GetTotalizadorSolicitacoesUsuario appends the user id to this route and reads
            // per-status counts from it.
            get { return "solicitacao/solicitacoes"; }
        }

        public string GetAllDetailsPath
        {
            get { return "solicitacao/solicitacoesdetalhes"; }
        }

        public string GetFotosSolicitacaoSrcPath
        {
            // Under the "foto" segment rather than "solicitacao"; GetFotoSolicitacaoSrc uses it to
            // build image URLs and sends no request with it.
            get { return "foto/solicitacao"; }
        }

        /// <summary>
        /// These are public mutable fields, not read-only properties, so any caller can change the
        /// route.
        /// </summary>
        public string CadastrarFotoPath = "solicitacao/cadastrarimagem";

        /// <summary>
        /// Read by GetImagensSolicitacao at call time, so assigning this field changes the route
        /// for later calls on the same instance.
        /// </summary>
        public string GetImagensPath = "solicitacao/getimagens";
        #endregion

        #region Methods

        /// <summary>
        /// A null idstatus leaves out the status segment: "…/solicitacoesdetalhes/4" or
        /// "…/solicitacoesdetalhes/4/2".
        /// </summary>
        public async Task<IEnumerable<Solicitacao>> GetDetalhesSolicitacoesUsuario(int idusuario, int? idstatus, CancellationToken cancelToken)
        {
            IEnumerable<Solicitacao> solicitacoes = null;

            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    string stringUri = GetAllDetailsPath + "/" + idusuario;

                    // Comparing the nullable with null tests whether it has a value, so a status
                    // of 0 still adds a "/0" segment.
                    if (idstatus != null)
                    {
                        stringUri += "/" + idstatus;
                    }

                    // The token cancels the request; the OperationCanceledException it raises is
                    // caught below and turns into null.
                    HttpResponseMessage message = await ctx.GetAsync(stringUri, cancelToken);

                    // There is no TreatException branch here, so a non-success status quietly
                    // gives null.
                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // A body that is not a JSON array of requests throws, and the
                                // catches below turn it into null.
                                solicitacoes = JsonConvert.DeserializeObject<IEnumerable<Solicitacao>>(resultado);

                            }
                        }
                    }
                }

                return solicitacoes;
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
        /// Counts of the user's requests per status, read from GetAllPath plus the id; null on
        /// failure or a non-success status.
        /// </summary>
        public async Task<IEnumerable<SolicitacaoPorStatus>> GetTotalizadorSolicitacoesUsuario(int id)
        {
            IEnumerable<SolicitacaoPorStatus> solicitacoes = null;

            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    // E.g. id 4 gives "solicitacao/solicitacoes/4".
                    string stringUri = GetAllPath + "/" + id;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    // No else branch: a non-success status leaves solicitacoes null and never
                    // reaches TreatException.
                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                solicitacoes = JsonConvert.DeserializeObject<IEnumerable<SolicitacaoPorStatus>>(resultado);

                            }
                        }
                    }
                }

                return solicitacoes;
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
        /// The success body is not read; true means only that the status code was a success.
        /// </summary>
        public async Task<bool> CadastrarImagem(FotosSolicitacaoDto foto)
        {
            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    // The DTO becomes a UTF-8 JSON body with content type application/json; the
                    // server receives whatever Json.NET writes for FotosSolicitacaoDto.
                    StringContent conteudo = new StringContent(JsonConvert.SerializeObject(foto), Encoding.UTF8, "application/json");

                    // CadastrarFotoPath is read when the call is made, so a value assigned to the
                    // field earlier is the route used.
                    HttpResponseMessage message = await ctx.PostAsync(CadastrarFotoPath, conteudo);

                    if (message.IsSuccessStatusCode)
                    {
                        // The stream and reader are opened and disposed, but nothing is read from
                        // them before returning true.
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        // If TreatException returns, execution falls through to return false; if
                        // it throws, the caller gets HttpRequestException.
                        TreatException(message);
                    }
                }

                return false;
            }
            catch (HttpRequestException h)
            {
                throw new HttpRequestException(h.Message);
            }
            catch (System.Exception s)
            {
                // Covers serialization errors too, so a DTO Json.NET cannot write also reaches the
                // caller as HttpRequestException.
                throw new HttpRequestException(s.Message);
            }
        }

        /// <summary>
        /// Returns the server's list of image names, or null on a non-success status or on any
        /// error.
        /// </summary>
        public async Task<IEnumerable<string>> GetImagensSolicitacao(int idSolicitacao)
        {
            try
            {
                using (HttpClient ctx = _httpClient)
                {
                    // E.g. idSolicitacao 8 gives "solicitacao/getimagens/8".
                    string stringUri = GetImagensPath + "/" + idSolicitacao;

                    HttpResponseMessage message = await ctx.GetAsync(stringUri);

                    if (message.IsSuccessStatusCode)
                    {
                        using (var stream = message.Content.ReadAsStreamAsync().Result)
                        {
                            using (StreamReader reader = new StreamReader(stream))
                            {
                                var resultado = reader.ReadToEndAsync().Result;

                                // A body of JSON null also returns null, the same value the
                                // failure paths give.
                                return JsonConvert.DeserializeObject<IEnumerable<string>>(resultado);
                            }
                        }
                    }
                    else
                    {
                        TreatException(message);
                    }
                }

                // Reached only after a non-success status when TreatException does not throw.
                return null;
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
        /// Builds an absolute URL on the API's base address, e.g.
        /// ".../api/foto/solicitacao/8/a.jpg"; the file name is not escaped.
        /// </summary>
        public string GetFotoSolicitacaoSrc(int idSolicitacao, string file)
        {
            // No slash is inserted between UrlApi and the path, so UrlApi has to end with one; a
            // null file adds nothing and leaves the URL ending in a slash.
            return dalveTro.Domain.Constants.Configuracao.UrlApi + GetFotosSolicitacaoSrcPath + "/" + idSolicitacao + "/" + file;
        }

        #endregion

    }
}
