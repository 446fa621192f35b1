/*
 * Service contract for Usuario that adds Login and Cadastro, Facebook and payment-session lookups,
 * location updates, profile photo upload and card payment through Pagar. VerificarCodigo and
 * AlterarSenha both exchange a CodigoVerificacao, and GetCreditCardView is synchronous and takes a
 * session id string.
 */
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Contracts.Base;
using System;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Contracts.Specifics
{
    public interface IUsuarioServiceOnline : IServiceBaseOnline<Usuario>, IDisposable
    {
        Task<Usuario> Login(Usuario user);

        Task<Usuario> Cadastro(Usuario user);

        Task<FacebookDetails> GetFacebookDetails();

        Task<string> GetPaymentSession();

        Task<UserLocation> UpdateLocation(UserLocation user);

        Task<Usuario> UsuarioById(int id);

        Task<bool> CadastrarImagem(FotoPerfilDto foto);

        string GetCreditCardView(string SessionId);

        Task Pagar(TransacaoCCPagSeguroDto transacao);
        Task<CodigoVerificacao> VerificarCodigo(CodigoVerificacao obj);
        Task<CodigoVerificacao> AlterarSenha(CodigoVerificacao obj);
    }
}
