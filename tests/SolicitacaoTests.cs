/*
 * Calls the online services for requests, services, chat and messages against the test API. Each
 * test uses its own user ids, such as 5101 or 5201, so rows from other tests don't change its
 * counts. The constructor reads TestApi.Url before building the request service. NovoServico
 * chains the two calls the service and chat tests need: it posts a request for a user, then posts
 * a service of value 50 on that request for the given IdPickupeiro.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using dalveTro.Domain.Constants;
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Repository.Online.Specifics;
using dalveTro.Service.Online.Specifics;
using Xunit;

namespace dalveTro.Tests
{
    /// <summary>Requests, services and chat, through the services to the API stand-in.</summary>
    public class SolicitacaoTests
    {
        private readonly SolicitacaoServiceOnline _solicitacao;
        private readonly ServicoServiceOnline _servico = new ServicoServiceOnline(new ServicoRepositoryOnline());

        public SolicitacaoTests()
        {
            _ = TestApi.Url;
            _solicitacao = new SolicitacaoServiceOnline(new SolicitacaoRepositoryOnline());
        }

        private async Task<Servico> NovoServico(int idUsuario, int idPickupeiro)
        {
            var s = await _solicitacao.Post(new Solicitacao { IdUsuario = idUsuario, IdStatus = 1, Descricao = "Sofá" });
            // The service is tied to the request through the id the server returned from the first
            // Post.
            return await _servico.Post(new Servico { IdSolicitacao = s.Id, IdPickupeiro = idPickupeiro, Valor = 50 });
        }

        [Fact]
        public async Task Solicitacao_created_read_updated_and_batched()
        {
            var s = await _solicitacao.Post(new Solicitacao { IdUsuario = 5101, IdStatus = 1, Descricao = "Geladeira" });
            // A positive Id shows the server assigned one. The same object is then edited and sent
            // back with Put.
            Assert.True(s.Id > 0);
            s.Descricao = "Fogão";
            await _solicitacao.Put(s);
            Assert.Equal("Fogão", (await _solicitacao.GetById(s.Id)).Descricao);

            var lote = (await _solicitacao.Post(new[] { new Solicitacao { IdUsuario = 5101 }, new Solicitacao { IdUsuario = 5101 } })).ToList();
            // Two distinct ids show the batch Post created two separate rows rather than one.
            Assert.Equal(2, lote.Select(x => x.Id).Distinct().Count());
            lote.ForEach(x => x.IdStatus = 3);
            await _solicitacao.Put(lote);
            Assert.Equal(3, (await _solicitacao.GetById(lote[1].Id)).IdStatus);
        }

        [Fact]
        public async Task Totals_and_details_by_status_and_cancelled_details_null()
        {
            await _solicitacao.Post(new[] { 1, 1, 2 }.Select(st => new Solicitacao { IdUsuario = 5102, IdStatus = st }));
            var totais = await _solicitacao.GetTotalizadorSolicitacoesUsuario(5102);
            // Three rows were posted, two with status 1 and one with status 2, so the totals are
            // (1, 2) and (2, 1). They are ordered here so the check doesn't depend on the server's
            // order.
            Assert.Equal(new[] { (1, 2), (2, 1) }, totais.OrderBy(t => t.IdStatus).Select(t => (t.IdStatus, t.Total)));
            // A null status returns details for every status, three here, while status 2 narrows
            // them to the single row.
            Assert.Equal(3, (await _solicitacao.GetDetalhesSolicitacoesUsuario(5102, null, CancellationToken.None)).Count());
            Assert.Single(await _solicitacao.GetDetalhesSolicitacoesUsuario(5102, 2, CancellationToken.None));

            var cts = new CancellationTokenSource();
            cts.Cancel();
            // An already cancelled token makes the call return null rather than throw.
            Assert.Null(await _solicitacao.GetDetalhesSolicitacoesUsuario(5102, null, cts.Token));
        }

        [Fact]
        public async Task Photo_added_listed_and_served_at_its_address()
        {
            var s = await _solicitacao.Post(new Solicitacao { IdUsuario = 5103 });
            // The photo is sent as Base64 text, and CadastrarImagem reports success as a bool.
            Assert.True(await _solicitacao.CadastrarImagem(new FotosSolicitacaoDto { IdSolicitacao = s.Id, NomeArquivo = "a.jpg", Foto = Convert.ToBase64String(new byte[] { 1, 2, 3 }) }));
            Assert.Equal(new[] { "a.jpg" }, await _solicitacao.GetImagensSolicitacao(s.Id));

            var src = _solicitacao.GetFotoSolicitacaoSrc(s.Id, "a.jpg");
            // The address is UrlApi followed by foto/solicitacao/{id}/{file name}. Request 12, for
            // example, gives foto/solicitacao/12/a.jpg, and fetching it must return the exact
            // bytes sent.
            Assert.Equal(Configuracao.UrlApi + "foto/solicitacao/" + s.Id + "/a.jpg", src);
            Assert.Equal(new byte[] { 1, 2, 3 }, await new HttpClient().GetByteArrayAsync(src));
        }

        [Fact]
        public async Task Servico_offered_revalued_contracted_finished_then_pending_and_found()
        {
            var servico = await NovoServico(5201, 5202);
            servico.Valor = 60;
            Assert.Equal(60, (await _servico.Put(servico)).Valor);
            // ContratarServico returns the updated service, marked Contratado.
            Assert.True((await _servico.ContratarServico(servico.Id)).Contratado);
            Assert.True(await _servico.FinalizarServico(servico.Id));

            // After FinalizarServico, the service appears among the evaluations pending for the
            // requesting user 5201.
            Assert.Contains(await _servico.GetAvaliacoesPendentesUsuario(5201), x => x.Id == servico.Id);
            var achado = await _servico.GetBySolicitacaoPickupeiro(servico.IdSolicitacao, 5202);
            // The lookup by request and IdPickupeiro returns the revalued 60 and the finished
            // flag. The m suffix makes the tuple's value a decimal so it compares equal.
            Assert.Equal((servico.Id, 60m, true), (achado.Id, achado.Valor, achado.Finalizado));
        }

        [Fact]
        public async Task FinalizarServico_of_unknown_service_rethrows_message()
        {
            // An id with no service makes the call throw HttpRequestException carrying the app's
            // fixed message rather than the server's response.
            var ex = await Assert.ThrowsAsync<HttpRequestException>(() => _servico.FinalizarServico(987654));
            Assert.Equal("Ocorreu um erro na solicitação, tente novamente", ex.Message);
        }

        [Fact]
        public async Task Chat_contacts_and_message_sent_then_read()
        {
            var servico = await NovoServico(5301, 5302);
            var contatos = await new ChatServiceOnline(new ChatRepositoryOnline()).GetAll(5302, CancellationToken.None);
            // For IdPickupeiro 5302, the one contact is the service just offered and its
            // requesting user 5301.
            Assert.Equal((servico.Id, 5301), contatos.Select(c => (c.IdServico, c.IdUsuario)).Single());

            var mensagens = new MensagemServiceOnline(new MensagemRepositoryOnline());
            var enviada = await mensagens.Enviar(new Mensagem { IdServico = servico.Id, EnviadaPor = 5301, Texto = "Olá" });
            // The server fills in the Id and DataEnvio, so both are checked on the returned
            // message rather than the one sent.
            Assert.True(enviada.Id > 0 && enviada.DataEnvio > DateTime.MinValue);
            Assert.Equal("Olá", (await mensagens.GetAll(servico.Id)).Single().Texto);
        }
    }
}
