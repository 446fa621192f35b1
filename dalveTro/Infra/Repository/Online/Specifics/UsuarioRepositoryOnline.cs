/*
 * Talks to the web API for user accounts, payment sessions, profile photos and password codes, one
 * HTTP request per method. Each request method serializes its argument, if it has one, to UTF-8
 * JSON and sends it to a fixed relative route held in the route members above it. On a success
 * status it deserializes the body with Newtonsoft.Json into the return type. Failures take two
 * paths: UsuarioById, GetFacebookDetails and UpdateLocation turn any exception into null, while
 * the other request methods rethrow as HttpRequestException. Some methods pass a non-success
 * response to the base class's TreatException, but UsuarioById, Login, Cadastro and
 * VerificarCodigo just return null.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Infra.Repository.Online.Contracts.Specifics;
using dalveTro.Service.Online.Base;
using Newtonsoft.Json;

namespace dalveTro.Infra.Repository.Online.Specifics
{
    public class UsuarioRepositoryOnline : RepositoryBaseOnline<Usuario>, IUsuarioRepositoryOnline
    {
        public override string GetAllPath
        {
            get { return string.Empty; }
        }

        public override string GetByIdPath
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Post, Put and Delete are three separate overrides that hold the same string, so changing
        /// one route does not move the other two.
        /// </summary>
        public override string PostPath
        {
            get { return "Usuarios"; }
        }

        public override string PutPath
        {
            get { return "Usuarios"; }
        }

        public override string DeletePath
        {
            get { return "Usuarios"; }
        }


        /// <summary>
        /// These routes are relative and are sent exactly as written, letter case included, so
        /// "usuarios" and "Usuarios" entries must each match what the server accepts.
        /// </summary>
        public string LoginPath { get { return "usuarios/Login";  } }
        public string UpdateLocationPath { get { return "Usuarios/UpdateLocation"; } }

        public string UsuarioByIdpath
        {
            get { return "Usuarios/GetById"; }
        }

        public string PaymentSessionPath { get { return "Pagamento/CreateSession"; } }

        public string CreditCardViewPath { get { return "Pagamento/creditcardview"; } }

        public string CreateTransaction { get { return "Pagamento/Pagar"; } }

        public string CadastroPath { get { return "Usuarios/incluir"; } }

        public string GetFacebookDetailsPath { get { return "usuarios/GetFacebookDetails"; } }
        public string RecuperarSenhaPath { get { return "usuarios/senha/RecuperarSenha"; } }
        public string AlterarSenhaPath { get { return "usuarios/senha/AlterarSenha"; } }

        /// <summary>
        /// Unlike the other routes this is a public mutable field, so any caller can reassign it,
        /// and CadastrarImagem reads whatever value it holds at call time.
        /// </summary>
        public string CadastrarFotoPath = "usuarios/foto/perfil";

        /// <summary>
        /// Sends an empty POST (null content) and expects the body to be a JSON string literal: a
        /// body of "abc" in quotes yields abc, which is the session id GetCreditCardView takes.
        /// </summary>
        public async Task<string> GetPaymentSession()
        {
            try
            {

                HttpResponseMessage response;
                using (var ctx = _httpClient)
                {
                    response = await ctx.PostAsync(PaymentSessionPath, null);
                }

                if (response.IsSuccessStatusCode)
                {
                    using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                    {
                        using (var readStream = new StreamReader(receiveStream))
                        {
                            return JsonConvert.DeserializeObject<string>(readStream.ReadToEndAsync().Result);
                        }
                    }
                }

                // A non-success response goes to TreatException; if that returns instead of
                // throwing, the caller gets null, and anything it throws is caught below and
                // rewrapped.
                TreatException(response);
                return null;
            }
            catch (HttpRequestException e)
            {
                // Both handlers build a new HttpRequestException from the message alone, so
                // callers only ever see that one type, without the original exception's type or
                // stack trace.
                throw new HttpRequestException(e.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }

        /// <summary>
        /// Builds an absolute address on the API's base address. SessionId goes in unescaped, e.g.
        /// session "abc" gives ".../Pagamento/creditcardview/abc".
        /// </summary>
        public string GetCreditCardView(string SessionId)
        {
            // UrlApi is joined by plain concatenation, so it must already end with a separator for
            // the route to start a new path segment.
            return dalveTro.Domain.Constants.Configuracao.UrlApi + CreditCardViewPath + "/" + SessionId;
        }

        public async Task<Usuario> UsuarioById(int id)
        {
            try
            {
                // The using disposes this call's own client; each read of _httpClient builds a new one.
                using (var ctx = _httpClient)
                {
                    // The id is appended as one more path segment, e.g. id 42 gives
                    // "Usuarios/GetById/42".
                    var path = this.UsuarioByIdpath + "/" + id;
                    var response = await ctx.GetAsync(path);

                    if (response.IsSuccessStatusCode)
                    {
                        using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                        {
                            using (var readStream = new StreamReader(receiveStream))
                            {
                                return JsonConvert.DeserializeObject<Usuario>(readStream.ReadToEndAsync().Result);
                            }
                        }
                    }
                }
                // A non-success status reaches here without TreatException, so a missing user and
                // a server error both return null.
                return null;
            }
            catch (HttpRequestException e)
            {
                // Every exception, including a body that fails to deserialize, also becomes null,
                // so null can mean either no user or a failed call.
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }


        /// <summary>
        /// Sends the whole Usuario as JSON and returns the Usuario the server sends back. A refused
        /// login gives null with no TreatException call, while transport and parsing errors throw
        /// HttpRequestException.
        /// </summary>
        public async Task<Usuario> Login(Usuario obj)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
                HttpResponseMessage response;
                using (var ctx = _httpClient)
                {
                    response = await ctx.PostAsync(LoginPath, content);
                }

                if (response.IsSuccessStatusCode)
                {
                    using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                    {
                        using (var readStream = new StreamReader(receiveStream))
                        {
                            return JsonConvert.DeserializeObject<Usuario>(readStream.ReadToEndAsync().Result);
                        }
                    }
                }

                return null;
            }
            catch (HttpRequestException e)
            {
                throw new HttpRequestException(e.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }

        /// <summary>
        /// Same request shape as Login, but posted to CadastroPath ("Usuarios/incluir") rather than
        /// PostPath, and it returns the server's copy of the new Usuario.
        /// </summary>
        public async Task<Usuario> Cadastro(Usuario obj)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
                HttpResponseMessage response;
                using (var ctx = _httpClient)
                {
                    response = await ctx.PostAsync(this.CadastroPath, content);
                }

                if (response.IsSuccessStatusCode)
                {
                    using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                    {
                        using (var readStream = new StreamReader(receiveStream))
                        {
                            return JsonConvert.DeserializeObject<Usuario>(readStream.ReadToEndAsync().Result);
                        }
                    }
                }

                return null;
            }
            catch (HttpRequestException e)
            {
                throw new HttpRequestException(e.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }

        /// <summary>
        /// Plain GET with no id or body, so the server decides whose details to return.
        /// </summary>
        public async Task<FacebookDetails> GetFacebookDetails()
        {
            try
            {
                using (var ctx = _httpClient)
                {
                    
                    var path = GetFacebookDetailsPath;
                    var response = await ctx.GetAsync(path);

                    if (response.IsSuccessStatusCode)
                    {
                        using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                        {
                            using (var readStream = new StreamReader(receiveStream))
                            {
                                return JsonConvert.DeserializeObject<FacebookDetails>(readStream.ReadToEndAsync().Result);
                            }
                        }
                    }
                    // TreatException runs inside the try, so anything it throws is caught below
                    // and the method still returns null.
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

        /// <summary>
        /// Uses PUT rather than POST and returns the UserLocation the server echoes back.
        /// </summary>
        public async Task<UserLocation> UpdateLocation(UserLocation user)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");
                HttpResponseMessage response;
                using (var ctx = _httpClient)
                {
                    response = await ctx.PutAsync(UpdateLocationPath, content);
                }

                if (response.IsSuccessStatusCode)
                {
                    using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                    {
                        using (var readStream = new StreamReader(receiveStream))
                        {
                            return JsonConvert.DeserializeObject<UserLocation>(readStream.ReadToEndAsync().Result);
                        }
                    }
                }
                // As in GetFacebookDetails, an exception from TreatException ends in the catch
                // blocks, so callers of this method only ever get a value or null.
                this.TreatException(response);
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

        /// <summary>
        /// Returns true for any success status without parsing the body. It returns false only when
        /// TreatException returns without throwing, and other failures throw HttpRequestException.
        /// </summary>
        public async Task<bool> CadastrarImagem(FotoPerfilDto foto)
        {
            try
            {
                using (var ctx = _httpClient)
                {
                    var content = new StringContent(JsonConvert.SerializeObject(foto), Encoding.UTF8, "application/json");
                    var response = await ctx.PostAsync(this.CadastrarFotoPath, content);

                    if (response.IsSuccessStatusCode)
                    {
                        using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                        {
                            using (var readStream = new StreamReader(receiveStream))
                            {
                                return true;
                            }
                        }
                    }
                    this.TreatException(response);
                }
                return false;
            }
            catch (HttpRequestException e)
            {
                throw new HttpRequestException(e.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }


        /// <summary>
        /// Posts the transaction to the route held in CreateTransaction ("Pagamento/Pagar") and
        /// returns nothing, so finishing without an exception is the only sign of success.
        /// </summary>
        public async Task Pagar(TransacaoCCPagSeguroDto transacao)
        {
            try
            {
                using (var ctx = _httpClient)
                {
                    var content = new StringContent(JsonConvert.SerializeObject(transacao), Encoding.UTF8, "application/json");
                    var response = await ctx.PostAsync(CreateTransaction, content);

                    // Only failures are inspected; a success body is never read.
                    if (!response.IsSuccessStatusCode)
                        this.TreatException(response);

                    return;
                }
            }
            catch (HttpRequestException e)
            {
                throw new HttpRequestException(e.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }

        /// <summary>
        /// Posts the code to RecuperarSenhaPath. A non-success status returns null directly, with
        /// no TreatException call, unlike AlterarSenha.
        /// </summary>
        public async Task<CodigoVerificacao> VerificarCodigo(CodigoVerificacao obj)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
                HttpResponseMessage response;
                using (var ctx = _httpClient)
                {
                    response = await ctx.PostAsync(RecuperarSenhaPath, content);
                }

                if (response.IsSuccessStatusCode)
                {
                    using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                    {
                        using (var readStream = new StreamReader(receiveStream))
                        {
                            return JsonConvert.DeserializeObject<CodigoVerificacao>(readStream.ReadToEndAsync().Result);
                        }
                    }
                }

                return null;
            }
            catch (HttpRequestException e)
            {
                throw new HttpRequestException(e.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }


        /// <summary>
        /// Takes the same CodigoVerificacao type as VerificarCodigo but sends it with PUT to
        /// AlterarSenhaPath, and calls TreatException on failure before returning null.
        /// </summary>
        public async Task<CodigoVerificacao> AlterarSenha(CodigoVerificacao obj)
        {
            try
            {
                using(var ctx = _httpClient)
                {
                    var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
                    var response = await ctx.PutAsync(AlterarSenhaPath, content);

                    if (response.IsSuccessStatusCode)
                    {
                        using (var receiveStream = response.Content.ReadAsStreamAsync().Result)
                        {
                            using (var readStream = new StreamReader(receiveStream))
                            {
                                return JsonConvert.DeserializeObject<CodigoVerificacao>(readStream.ReadToEndAsync().Result);
                            }
                        }
                    }
                    this.TreatException(response);
                }

                return null;
            }
            catch (HttpRequestException e)
            {
                throw new HttpRequestException(e.Message);
            }
            catch (Exception e)
            {
                throw new HttpRequestException(e.Message);
            }
        }

    }
}
