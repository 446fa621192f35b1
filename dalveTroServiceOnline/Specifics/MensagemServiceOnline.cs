/*
 * Serves Mensagem entities: Enviar and GetAll(IdServico) await the typed repository and return its
 * results as they are. Add/update validation first calls NullHelper.Instance.Verify and, when that
 * returns false, the mandatory-field check; conflicts come back out as ConflictException and other
 * errors as a new Exception holding the original message.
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
    /// <summary>
    /// Service for Mensagem; the typed repository field is needed for Enviar and the per-service
    /// GetAll, which the base type lacks.
    /// </summary>
    public class MensagemServiceOnline : ServiceBaseOnline<Mensagem>, IMensagemServiceOnline
    {
        private IMensagemRepositoryOnline _repositoryBase;
        public MensagemServiceOnline(IMensagemRepositoryOnline repositoryBase) : base(repositoryBase)
        {
            this._repositoryBase = repositoryBase;
        }

        public async Task<Mensagem> Enviar(Mensagem obj)
        {
            // No validation runs before sending; obj reaches the repository exactly as passed in.
            return await _repositoryBase.Enviar(obj);
        }

        public async Task<IEnumerable<Mensagem>> GetAll(int IdServico)
        {
            // IdServico is passed through untouched, so which messages come back and in what order
            // is decided by the repository.
            return await _repositoryBase.GetAll(IdServico);
        }

        #region implementação abstrata não utlizada

        internal override bool AddUpdateValidation(Mensagem obj)
        {
            try
            {
                // Any object that makes Verify return true skips the field check and still yields
                // true.
                if (!NullHelper.Instance.Verify(obj))
                    ValidateMandatoryFields(obj);
                return true;
            }
            catch (ConflictException cex)
            {
                // Rebuilt with the same message so callers catching ConflictException still match
                // it.
                throw new ConflictException(cex.Message);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        internal override bool AddUpdateValidation(IEnumerable<Mensagem> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(IEnumerable<Mensagem> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(Mensagem obj)
        {
            throw new NotImplementedException();
        }

        internal override bool ReadValidation()
        {
            throw new NotImplementedException();
        }


        #endregion implementação abstrata não utlizada

        // Validate Fields
        void ValidateMandatoryFields(Mensagem obj)
        {

            try
            {
                string validMessageFields = string.Empty;

                // The check is driven solely by validMessageFields: empty means the object passes,
                // anything else raises ConflictException with that text.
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
