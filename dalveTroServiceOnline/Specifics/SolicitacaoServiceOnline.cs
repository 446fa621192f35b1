/*
 * Service for Solicitacao entities that supplies the validation hooks declared by the generic base
 * and forwards request-specific queries and image calls to a dedicated repository, the same
 * instance handed to the base constructor. Validation relies on NullHelper's Verify, and the list
 * variants either repeat the single-entity check or demand a non-empty list. Validation methods
 * rebuild caught exceptions from their message alone, keeping ConflictException as
 * ConflictException, while the query methods pass repository exceptions through untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using dalveTro.Domain.Entities;
using dalveTro.Infra.Cross.Utils.ExceptionTreatment;
using dalveTro.Repository.Online.Contracts.Specifics;
using dalveTro.Service.Online.Base;
using dalveTro.Service.Online.Contracts.Specifics;
using dalveTro.Domain.Helpers;
using System.Threading;
using dalveTro.Domain.Dto;

namespace dalveTro.Service.Online.Specifics
{
    public class SolicitacaoServiceOnline : ServiceBaseOnline<Solicitacao>, ISolicitacaoServiceOnline
    {
        /// <summary>
        /// The same instance given to the base, held under ISolicitacaoRepositoryOnline so the
        /// request-specific calls below can reach it.
        /// </summary>
        private ISolicitacaoRepositoryOnline _solicitacaoRepositoryOnline;
        public SolicitacaoServiceOnline(ISolicitacaoRepositoryOnline solicitacaoRepository)
            : base(solicitacaoRepository)
        {
            _solicitacaoRepositoryOnline = solicitacaoRepository;
        }

        /// <summary>
        /// Mandatory-field checks run only when Verify returns false for the entity; otherwise this
        /// returns true at once. Anything thrown is rebuilt with only its message.
        /// </summary>
        internal override bool AddUpdateValidation(Solicitacao obj)
        {
            try
            {
                if (!NullHelper.Instance.Verify(obj))
                    ValidateMandatoryFields(obj); //validação dos campos obrigatórios da entidade

                return true;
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
        /// Reports failure only by throwing ConflictException; a normal return counts as passing.
        /// </summary>
        private void ValidateMandatoryFields(Solicitacao obj)
        {
            try
            {
                // The check throws only for a non-empty message. With it left empty, this method
                // ends without throwing.
                string validMessageFields = string.Empty;

                if (!string.IsNullOrEmpty(validMessageFields))
                    throw new ConflictException(validMessageFields);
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
        internal override bool AddUpdateValidation(IEnumerable<Solicitacao> obj)
        {
            try
            {
                // Items are checked in order and the first throw stops the loop, leaving later
                // items unchecked. An empty sequence returns true; a null one makes foreach throw,
                // which the general catch turns into a plain Exception.
                foreach (Solicitacao solicitacao in obj)
                {
                    AddUpdateValidation(solicitacao);
                }
                return true;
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
        internal override bool DeleteValidation(IEnumerable<Solicitacao> obj)
        {
            try
            {
                // The emptiness and per-item checks run only when Verify returns true for the
                // list.
                if (NullHelper.Instance.Verify(obj))
                {
                    // Zero items is a conflict here, unlike the add/update list check, which
                    // accepts an empty sequence.
                    if (!obj.Any())
                        throw new ConflictException("Lista sem elementos.");

                    //validação da entidade
                    foreach (Solicitacao solicitacao in obj)
                    {
                        NullHelper.Instance.Verify(solicitacao);
                    }
                }
                return true;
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
        internal override bool DeleteValidation(Solicitacao obj)
        {
            try
            {
                // Verify's result becomes the delete verdict unchanged.
                return NullHelper.Instance.Verify(obj);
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
        internal override bool ReadValidation()
        {
            try
            {
                // Reads are always allowed; nothing in the try can throw, so neither catch is
                // reached.
                return true;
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
        /// These query methods have no try/catch, so repository exceptions reach the caller with
        /// their original type.
        /// </summary>
        public async Task<IEnumerable<SolicitacaoPorStatus>> GetTotalizadorSolicitacoesUsuario(int id)
        {
            return await _solicitacaoRepositoryOnline.GetTotalizadorSolicitacoesUsuario(id);
        }
        public async Task<IEnumerable<Solicitacao>> GetDetalhesSolicitacoesUsuario(int idUsuario, int? statusId, CancellationToken cancelToken)
        {
            return await _solicitacaoRepositoryOnline.GetDetalhesSolicitacoesUsuario(idUsuario, statusId, cancelToken);
        }
        public async Task<bool> CadastrarImagem(FotosSolicitacaoDto foto)
        {
            return await _solicitacaoRepositoryOnline.CadastrarImagem(foto);
        }
        public async Task<IEnumerable<string>> GetImagensSolicitacao(int idSolicitacao)
        {
            return await _solicitacaoRepositoryOnline.GetImagensSolicitacao(idSolicitacao);
        }
        /// <summary>
        /// Synchronous, unlike its neighbours; it returns the repository's string for this request
        /// id and file name.
        /// </summary>
        public string GetFotoSolicitacaoSrc(int idSolicitacao, string file)
        {
            return _solicitacaoRepositoryOnline.GetFotoSolicitacaoSrc(idSolicitacao, file);
        }
    }
}
