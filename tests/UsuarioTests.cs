/*
 * Exercises the user service: registration and login by e-mail or Facebook id, account data,
 * password recovery, the base Post, Put and Delete, payment, and subscriptions. Novo registers a
 * user with a Guid-based e-mail, so each call makes a new account; its Facebook id defaults to 0.
 * Recovery codes are read from UsuarioRoutes.CaixaDeSaida keyed by e-mail.
 * UsuarioRoutes.MarcarPago marks a user paid on the server, the only way these tests make one
 * paid.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Api;
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Infra.Repository.Online.Specifics;
using dalveTro.Repository.Online.Specifics;
using dalveTro.Service.Online.Specifics;
using Xunit;

namespace dalveTro.Tests
{
    public class UsuarioTests
    {
        private readonly UsuarioServiceOnline _service;

        public UsuarioTests()
        {
            _ = TestApi.Url;
            _service = new UsuarioServiceOnline(new UsuarioRepositoryOnline());
        }

        private Task<Usuario> Novo(long facebook = 0) =>
            _service.Cadastro(new Usuario { Nome = "Novo", Email = Guid.NewGuid() + "@example.com", Senha = "s1", Facebook_ID = facebook });

        [Fact]
        public async Task Cadastro_then_Login_by_email_and_facebook_wrong_password_and_repeated_email()
        {
            // The current tick count serves as a Facebook id that differs on each run.
            var novo = await Novo(DateTime.Now.Ticks);
            Assert.True(novo.Id > 0);
            Assert.False(novo.IsAdimplente);
            Assert.Equal(novo.Id, (await _service.Login(new Usuario { Email = novo.Email, Senha = "s1" })).Id);
            Assert.Equal(novo.Id, (await _service.Login(new Usuario { Facebook_ID = novo.Facebook_ID })).Id);
            // A wrong password returns a user whose Id is 0, not null and not an exception.
            Assert.Equal(0, (await _service.Login(new Usuario { Email = novo.Email, Senha = "errada" })).Id);
            // The e-mail check ignores case, so registering the upper-cased address again returns
            // null.
            Assert.Null(await _service.Cadastro(new Usuario { Email = novo.Email.ToUpper(), Senha = "s2" }));
        }

        [Fact]
        public async Task Account_data_by_id_location_photo_and_facebook_details()
        {
            // User 3 comes from the API's seeded data, and later calls change its location and
            // photo.
            Assert.Equal("Carla Dias", (await _service.UsuarioById(3)).Nome);
            Assert.Equal(-46.6, (await _service.UpdateLocation(new UserLocation { IdUsuario = 3, Latitude = -23.5, Longitude = -46.6 })).Longitude);
            Assert.True(await _service.CadastrarImagem(new FotoPerfilDto { IdUsuario = 3, Foto = "aW1hZ2Vt" }));
            Assert.Equal("ana@example.com", (await _service.GetFacebookDetails()).Email);
        }

        [Fact]
        public async Task Password_recovery_code_check_change_and_wrong_code()
        {
            var usuario = await Novo();
            // With no code set, the call sends a new one, which is then read from the outbox under
            // the user's e-mail.
            Assert.NotNull(await _service.VerificarCodigo(new CodigoVerificacao { Email = usuario.Email }));
            var codigo = UsuarioRoutes.CaixaDeSaida[usuario.Email];
            // The x prefix guarantees a wrong code, and VerificarCodigo answers with Valido false
            // instead of throwing.
            Assert.False((await _service.VerificarCodigo(new CodigoVerificacao { Email = usuario.Email, Codigo = "x" + codigo })).Valido);
            Assert.True((await _service.VerificarCodigo(new CodigoVerificacao { Email = usuario.Email, Codigo = codigo })).Valido);
            // AlterarSenha with a wrong code throws instead, with the 401 message.
            var ex = await Assert.ThrowsAsync<HttpRequestException>(() => _service.AlterarSenha(new CodigoVerificacao { Email = usuario.Email, Codigo = "x", Senha = "nova" }));
            Assert.Equal("401 - Usuário não autorizado", ex.Message);
            Assert.True((await _service.AlterarSenha(new CodigoVerificacao { Email = usuario.Email, Codigo = codigo, Senha = "nova" })).Valido);
            // Logging in with the new password proves the change was stored.
            Assert.Equal(usuario.Id, (await _service.Login(new Usuario { Email = usuario.Email, Senha = "nova" })).Id);
        }

        [Fact]
        public async Task Base_Post_Put_and_Delete_keep_payment_state()
        {
            var usuario = await _service.Post(new Usuario { Nome = "Base", Email = Guid.NewGuid() + "@example.com", Senha = "s1" });
            usuario.Nome = "Alterado";
            usuario.IsAdimplente = true;
            var alterado = await _service.Put(usuario);
            Assert.Equal("Alterado", alterado.Nome);
            // Put keeps the stored payment state, so setting IsAdimplente on the client has no
            // effect.
            Assert.False(alterado.IsAdimplente);
            _service.Delete(usuario.Id);
            // A missing user comes back as an object with Id 0 rather than null.
            Assert.Equal(0, (await _service.UsuarioById(usuario.Id)).Id);
        }

        [Fact]
        public async Task Payment_session_then_Pagar_refused_until_paid()
        {
            var pagamento = new TransacaoCCPagSeguroDto { SessionId = await _service.GetPaymentSession(), IdUsuario = (await Novo()).Id, NumeroCartao = "4111111111111111" };
            // The card view address is TestApi.Url, then api/Pagamento/creditcardview/, then the
            // session id.
            Assert.Equal(TestApi.Url + "api/Pagamento/creditcardview/" + pagamento.SessionId, _service.GetCreditCardView(pagamento.SessionId));
            // An unpaid user's payment is refused with the fixed message. After MarcarPago, the
            // same call completes without throwing.
            var ex = await Assert.ThrowsAsync<HttpRequestException>(() => _service.Pagar(pagamento));
            Assert.Equal("Ocorreu um erro na solicitação, tente novamente", ex.Message);
            UsuarioRoutes.MarcarPago(pagamento.IdUsuario);
            await _service.Pagar(pagamento);
        }

        [Fact]
        public async Task Assinar_and_base_Post_record_unpaid()
        {
            var service = new AssinaturaServiceOnline(new AssinaturaRepositoryOnline());
            var usuario = await Novo();
            // Pago = true is sent, but the assertions below show the server records the
            // subscription as unpaid.
            var assinatura = await service.Assinar(new Assinatura { IdUsuario = usuario.Id, Plano = "Mensal", Pago = true });
            var outra = await service.Post(new Assinatura { IdUsuario = usuario.Id, Plano = "Anual" });
            // Each Post gets a new, larger id, so the two subscriptions are separate rows.
            Assert.True(assinatura.Id > 0 && outra.Id > assinatura.Id);
            Assert.False(assinatura.Pago || outra.Pago || (await _service.UsuarioById(usuario.Id)).IsAdimplente);
        }
    }
}
