/*
 * Adds four repository-backed operations to ServiceBaseOnline for Servico; each awaits the
 * IServicoRepositoryOnline method of the same name with the same arguments and returns its result
 * with no checks of its own. Add/update validation follows the same pattern as the other services
 * here: NullHelper.Instance.Verify, then the mandatory-field check, with ConflictException kept
 * apart from other failures.
 */
using dalveTro.Domain.Entities;
using dalveTro.Domain.Helpers;
using dalveTro.Infra.Cross.Utils.ExceptionTreatment;
using dalveTro.Repository.Online.Contracts.Specifics;
using dalveTro.Service.Online.Base;
using dalveTro.Service.Online.Contracts.Specifics;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace dalveTro.Service.Online.Specifics
{
    public class ServicoServiceOnline : ServiceBaseOnline<Servico>, IServicoServiceOnline
    {
        /// <summary>
        /// Holds the same repository as the base, typed so the four Servico-specific calls can be
        /// made.
        /// </summary>
        private IServicoRepositoryOnline _repositoryBase;
        public ServicoServiceOnline(IServicoRepositoryOnline repositoryBase) : base(repositoryBase)
        {
            this._repositoryBase = repositoryBase;
        }

        public async Task<IEnumerable<Servico>> GetAvaliacoesPendentesUsuario(int id)
        {
            // The id is passed as given; the service adds no filtering to the returned sequence.
            return await _repositoryBase.GetAvaliacoesPendentesUsuario(id);
        }

        /// <summary>
        /// The result is whatever the repository reports for the service identified by IdServico.
        /// </summary>
        public async Task<bool> FinalizarServico(int IdServico)
        {
            return await _repositoryBase.FinalizarServico(IdServico);
        }

        public async Task<Servico> GetBySolicitacaoPickupeiro(int solicitacaoId, int pickupeiroId)
        {
            // Argument order matters: solicitacaoId then pickupeiroId, matching the repository
            // call, and both are plain ints so swapping them would still compile.
            return await _repositoryBase.GetBySolicitacaoPickupeiro(solicitacaoId,pickupeiroId);
        }

        public async Task<Servico> ContratarServico(int servicoId)
        {
            // Only servicoId is sent; the returned Servico comes from the repository, not from any
            // object held here.
            return await _repositoryBase.ContratarServico(servicoId);
        }

        #region implementação abstrata não utlizada

        internal override bool AddUpdateValidation(Servico obj)
        {
            try
            {
                // A true result from Verify bypasses the field check, and true is returned
                // whenever nothing is thrown.
                if (!NullHelper.Instance.Verify(obj))
                    ValidateMandatoryFields(obj);
                return true;
            }
            catch (ConflictException cex)
            {
                throw new ConflictException(cex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        internal override bool AddUpdateValidation(IEnumerable<Servico> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(IEnumerable<Servico> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(Servico obj)
        {
            throw new NotImplementedException();
        }

        internal override bool ReadValidation()
        {
            throw new NotImplementedException();
        }

        #endregion implementação abstrata não utlizada

        // Validate Fields
        void ValidateMandatoryFields(Servico obj)
        {

            try
            {
                string validMessageFields = string.Empty;

                // Empty validMessageFields lets the Servico pass; any text turns into a
                // ConflictException that AddUpdateValidation re-raises as the same type.
                if (!string.IsNullOrEmpty(validMessageFields))
                    throw new ConflictException(validMessageFields);
            }
            catch (ConflictException cex)
            {
                throw new ConflictException(cex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

    }
}
