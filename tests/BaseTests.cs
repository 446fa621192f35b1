/*
 * Tests the online repositories and services against HTTP. They check that TreatException turns
 * status codes into messages, that every repository call releases its connection once it is
 * answered, and that Solicitacao validation rejects bad input. ClosesItsConnection points the
 * static Configuracao.UrlApi at a loopback listener for one call and restores it in its finally
 * block. Calls that go through it must therefore run one at a time, as the foreach in the
 * connection test does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using dalveTro.Domain.Constants;
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Infra.Repository.Online.Specifics;
using dalveTro.Infra.Cross.Utils.ExceptionTreatment;
using dalveTro.Repository.Online.Specifics;
using dalveTro.Service.Online.Specifics;
using Xunit;

namespace dalveTro.Tests
{
    public class BaseTests
    {
        [Theory]
        [InlineData(HttpStatusCode.Unauthorized, "401 - Usuário não autorizado")]
        [InlineData(HttpStatusCode.Conflict, "409 - E-mail já cadastrado")]
        [InlineData(HttpStatusCode.NotFound, "Ocorreu um erro na solicitação, tente novamente")]
        public void TreatException_answers_by_status(HttpStatusCode status, string message)
        {
            // Per the InlineData, 401 and 409 each get their own text, while 404 gets the general
            // retry message. In every case the result is thrown rather than returned.
            var ex = Assert.Throws<HttpRequestException>(() => new DicaRepositoryOnline().TreatException(new HttpResponseMessage(status)));
            Assert.Equal(message, ex.Message);
        }

        /// <summary>
        /// Answers the call's one request on a raw loopback socket with the body and tells whether
        /// the client then closes that connection.
        /// </summary>
        private static async Task<bool> ClosesItsConnection(Func<Task> call, string body)
        {
            // Port 0 lets the operating system choose a free port. The real port is read from
            // LocalEndpoint once Start has run.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The old address is kept so that the finally block can restore it, even when the call
            // throws or the read times out.
            var api = Configuracao.UrlApi;
            Configuracao.UrlApi = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/api/";
            try
            {
                var accepting = listener.AcceptTcpClientAsync();
                // The call's task is awaited only after the answer has been written, because it
                // cannot complete before then.
                var calling = call();
                using (var socket = await accepting)
                {
                    var stream = socket.GetStream();
                    var buffer = new byte[4096];
                    // A single read takes the request, and its content is not checked. Only the
                    // connection's fate matters to this helper.
                    await stream.ReadAsync(buffer, 0, buffer.Length);
                    // Content-Length uses body.Length, which equals the byte count only because
                    // the bodies are ASCII. For example, "null" gives Content-Length: 4 and the
                    // empty Delete body gives 0.
                    var answer = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: {body.Length}\r\n\r\n{body}");
                    await stream.WriteAsync(answer, 0, answer.Length);
                    await calling;
                    // Once the call has finished, a read that returns 0 means the client closed
                    // the socket, so the result is true. A read still pending after 2000 ms means
                    // the connection stays open, so the result is false. Any bytes that arrive
                    // just loop to another read.
                    while (true)
                    {
                        var reading = stream.ReadAsync(buffer, 0, buffer.Length);
                        if (await Task.WhenAny(reading, Task.Delay(2000)) != reading)
                            return false;
                        if (await reading == 0)
                            return true;
                    }
                }
            }
            finally
            {
                Configuracao.UrlApi = api;
                listener.Stop();
            }
        }

        [Fact]
        public async Task Every_call_releases_its_connection_once_answered()
        {
            var dica = new DicaRepositoryOnline();
            var usuario = new UsuarioRepositoryOnline();
            var videos = new VideosRepositoryOnline();
            // Each entry holds a name for the report, the call and the body to answer with. Delete
            // gets an empty body, the videos calls get "true", and the rest get "null".
            var calls = new (string, Func<Task>, string)[]
            {
                ("GetById", () => dica.GetById(1), "null"),
                ("Post", () => dica.Post(new Dica()), "null"),
                ("Post many", () => dica.Post(new[] { new Dica() }), "null"),
                ("Put", () => dica.Put(new Dica()), "null"),
                ("Put many", () => dica.Put(new[] { new Dica() }), "null"),
                ("Delete", () => Task.Run(() => dica.Delete(1)), ""),
                ("GetPaymentSession", () => usuario.GetPaymentSession(), "null"),
                ("Login", () => usuario.Login(new Usuario()), "null"),
                ("Cadastro", () => usuario.Cadastro(new Usuario()), "null"),
                ("UpdateLocation", () => usuario.UpdateLocation(new UserLocation()), "null"),
                ("VerificarCodigo", () => usuario.VerificarCodigo(new CodigoVerificacao()), "null"),
                ("SetFavoritos", () => videos.SetFavoritos(new Favoritos()), "true"),
                ("GravaAssistido", () => videos.GravaAssistido(new Video()), "true"),
                ("SetRating", () => videos.SetRating(new Avaliacao()), "true"),
            };
            // Names are collected instead of failing on the first one, so a single assertion lists
            // every call that stays open. Each open call costs the 2-second wait.
            var open = new List<string>();
            foreach (var (name, call, body) in calls)
                if (!await ClosesItsConnection(call, body))
                    open.Add(name);

            Assert.Empty(open);
        }

        [Fact]
        public async Task Solicitacao_validation_refuses_empty_delete_and_null_batch()
        {
            var service = new SolicitacaoServiceOnline(new SolicitacaoRepositoryOnline());
            // DeleteValidation throws synchronously, so Assert.Throws is used here, not the async
            // form.
            var conflict = Assert.Throws<ConflictException>(() => service.DeleteValidation(new List<Solicitacao>()));
            Assert.Equal("Lista sem elementos.", conflict.Message);
            // Assert.ThrowsAsync matches the exact type, so a subclass such as
            // ArgumentNullException would fail this check.
            var ex = await Assert.ThrowsAsync<Exception>(() => service.Post((IEnumerable<Solicitacao>)null));
            Assert.IsType<Exception>(ex);
        }
    }
}
