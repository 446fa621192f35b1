/*
 * Handles Assinatura entities on top of ServiceBaseOnline, with Assinar forwarding straight to the
 * repository's own Assinar. The constructor hands one repository to the base and keeps it under
 * its specific interface for that call. Add/update validation runs NullHelper.Instance.Verify,
 * then the mandatory-field check, and re-raises conflicts as ConflictException and any other
 * failure as a plain Exception that keeps only the message.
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
    public class AssinaturaServiceOnline : ServiceBaseOnline<Assinatura>, IAssinaturaServiceOnline
    {
        /// <summary>
        /// Same instance given to the base constructor, typed as IAssinaturaRepositoryOnline so
        /// Assinar is reachable.
        /// </summary>
        private IAssinaturaRepositoryOnline _repositoryBase;
        public AssinaturaServiceOnline(IAssinaturaRepositoryOnline repositoryBase) : base(repositoryBase)
        {
            this._repositoryBase = repositoryBase;
        }

        public async Task<Assinatura> Assinar(Assinatura obj)
        {
            // No validation method runs on this path; obj goes to the repository as received and
            // its result comes back unchanged.
            return await _repositoryBase.Assinar(obj);
        }

        #region implementação abstrata não utlizada

        internal override bool AddUpdateValidation(Assinatura obj)
        {
            try
            {
                // Field checks happen only when Verify returns false; either way the method
                // returns true unless an exception escapes.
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

        internal override bool AddUpdateValidation(IEnumerable<Assinatura> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(IEnumerable<Assinatura> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(Assinatura obj)
        {
            throw new NotImplementedException();
        }

        internal override bool ReadValidation()
        {
            throw new NotImplementedException();
        }

        #endregion implementação abstrata não utlizada

        // Validate Fields
        void ValidateMandatoryFields(Assinatura obj)
        {

            try
            {
                string validMessageFields = string.Empty;

                // A non-empty validMessageFields becomes a ConflictException carrying that text,
                // which AddUpdateValidation passes on with the same exception type.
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
