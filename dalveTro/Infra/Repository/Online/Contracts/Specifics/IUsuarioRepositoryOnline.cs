/*
 * Declares what an online user repository must offer on top of its single-type base contract and
 * IDisposable: login and registration, a location update, lookup by id, profile photo upload, a
 * payment session, a card view built from a session id, payment, a verification-code check and a
 * password change. LoginPath and UpdateLocationPath expose request paths.
 */
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts;
using System;
using System.Threading.Tasks;

namespace dalveTro.Infra.Repository.Online.Contracts.Specifics
{
    public interface IUsuarioRepositoryOnline : IRepositoryBaseOnline<Usuario>, IDisposable
    {
        string LoginPath { get; }

        string UpdateLocationPath { get; }

        Task<Usuario> Login(Usuario user);

        Task<Usuario> Cadastro(Usuario user);

        Task<FacebookDetails> GetFacebookDetails();

        Task<UserLocation> UpdateLocation(UserLocation user);

        Task<Usuario> UsuarioById(int id);

        Task<bool> CadastrarImagem(FotoPerfilDto foto);

        //Pagamento
        Task<string> GetPaymentSession();

        string GetCreditCardView(string SessionId);

        Task Pagar(TransacaoCCPagSeguroDto transacao);

        Task<CodigoVerificacao> VerificarCodigo(CodigoVerificacao obj);

        Task<CodigoVerificacao> AlterarSenha(CodigoVerificacao obj);
    }
}
