/*
 * Exposes user operations such as login, registration, payment and password change by delegating
 * each one to a single user repository. Most methods wrap the call in a try/catch that rethrows
 * ConflictException as ConflictException and anything else as a plain Exception carrying only the
 * original message, while a few call through with no wrapping. The validation hooks required by
 * the generic base all return true, so they accept any input.
 */
using dalveTro.Domain.Dto;
using dalveTro.Domain.Entities;
using dalveTro.Infra.Cross.Utils.ExceptionTreatment;
using dalveTro.Infra.Repository.Online.Contracts.Specifics;
using dalveTro.Service.Online.Base;
using dalveTro.Service.Online.Contracts.Specifics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Specifics
{
    public class UsuarioServiceOnline : ServiceBaseOnline<Usuario>, IUsuarioServiceOnline
    {
        /// <summary>
        /// The same instance passed to the base constructor, held under its user-specific interface
        /// for the delegating methods below.
        /// </summary>
        private readonly IUsuarioRepositoryOnline _usuarioRepository;

        public UsuarioServiceOnline(IUsuarioRepositoryOnline usuarioRepository)
            : base(usuarioRepository)
        {
            _usuarioRepository = usuarioRepository;
        }

        /// <summary>
        /// Because the repository task is awaited inside the try, its exception is caught here and
        /// rebuilt: the new exception carries only the message, and any type other than
        /// ConflictException becomes plain Exception.
        /// </summary>
        public async Task<Usuario> Login(Usuario user)
        {
            try
            {
                return await _usuarioRepository.Login(user);
            }
            catch (ConflictException conflictEx)
            {
                throw new ConflictException(conflictEx.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public async Task<FacebookDetails> GetFacebookDetails()
        {
            try
            {
                return await _usuarioRepository.GetFacebookDetails();
            }
            catch (ConflictException conflictEx)
            {
                throw new ConflictException(conflictEx.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public async Task<Usuario> Cadastro(Usuario user)
        {
            try
            {
                return await _usuarioRepository.Cadastro(user);
            }
            catch (ConflictException conflictEx)
            {
                throw new ConflictException(conflictEx.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// There is no check on id here; zero, negative or unknown values go straight to the
        /// repository.
        /// </summary>
        public async Task<Usuario> UsuarioById(int id)
        {
            try
            {
                return await _usuarioRepository.UsuarioById(id);
            }
            catch (ConflictException conflictEx)
            {
                throw new ConflictException(conflictEx.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the UserLocation the repository gives back, not the argument itself.
        /// </summary>
        public async Task<UserLocation> UpdateLocation(UserLocation user)
        {
            try
            {
                return await _usuarioRepository.UpdateLocation(user);
            }
            catch (ConflictException conflictEx)
            {
                throw new ConflictException(conflictEx.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public async Task<string> GetPaymentSession()
        {
            try
            {
                return await _usuarioRepository.GetPaymentSession();
            }
            catch (ConflictException conflictEx)
            {
                throw new ConflictException(conflictEx.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// No try/catch here, so repository exceptions reach the caller with their original type
        /// and stack.
        /// </summary>
        public async Task<bool> CadastrarImagem(FotoPerfilDto foto)
        {
            return await _usuarioRepository.CadastrarImagem(foto);
        }

        /// <summary>
        /// Returns only a Task, so completing without an exception is the caller's only sign that
        /// the payment call finished.
        /// </summary>
        public async Task Pagar(TransacaoCCPagSeguroDto transacao)
        {
            await _usuarioRepository.Pagar(transacao);
        }

         /// <summary>
         /// This is the one synchronous call in this class, so its exceptions are caught directly
         /// rather than through an awaited task.
         /// </summary>
         public string GetCreditCardView(string SessionId)
        {
            try
            {
                return _usuarioRepository.GetCreditCardView(SessionId);
            }
            catch (ConflictException conflictEx)
            {
                throw new ConflictException(conflictEx.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public async Task<CodigoVerificacao> VerificarCodigo(CodigoVerificacao obj)
        {
            try
            {
                return await _usuarioRepository.VerificarCodigo(obj);
            }
            catch (ConflictException conflictEx)
            {
                throw new ConflictException(conflictEx.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Unlike VerificarCodigo, errors from the password change are not rebuilt and pass through
        /// unchanged.
        /// </summary>
        public async Task<CodigoVerificacao> AlterarSenha(CodigoVerificacao obj)
        {
            return await _usuarioRepository.AlterarSenha(obj);
        }

        
        /// <summary>
        /// All five validation overrides accept any input, null included, since each returns true
        /// without inspecting its argument.
        /// </summary>
        internal override bool AddUpdateValidation(Usuario obj)
        {
            return true;
        }

        internal override bool AddUpdateValidation(IEnumerable<Usuario> obj)
        {
            return true;
        }

        internal override bool DeleteValidation(IEnumerable<Usuario> obj)
        {
            return true;
        }

        internal override bool DeleteValidation(Usuario obj)
        {
            return true;
        }

        internal override bool ReadValidation()
        {
            return true;
        }
    }
}
