/*
 * Binds Dica entities to ServiceBaseOnline with an IDicaRepositoryOnline and adds no operations of
 * its own, so any data access goes through members inherited from the base class.
 */
using dalveTro.Domain.Entities;
using dalveTro.Repository.Online.Contracts.Specifics;
using dalveTro.Service.Online.Base;
using dalveTro.Service.Online.Contracts.Specifics;
using System;
using System.Collections.Generic;

namespace dalveTro.Service.Online.Specifics
{
    public class DicaServiceOnline : ServiceBaseOnline<Dica>, IDicaServiceOnline
    {
        /// <summary>
        /// The repository goes only to the base constructor; no field keeps it here because no
        /// method in this class calls it directly.
        /// </summary>
        public DicaServiceOnline(IDicaRepositoryOnline repositoryBase) : base(repositoryBase)
        {
        }

        internal override bool AddUpdateValidation(Dica obj)
        {
            throw new NotImplementedException();
        }

        internal override bool AddUpdateValidation(IEnumerable<Dica> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(IEnumerable<Dica> obj)
        {
            throw new NotImplementedException();
        }

        internal override bool DeleteValidation(Dica obj)
        {
            throw new NotImplementedException();
        }

        internal override bool ReadValidation()
        {
            throw new NotImplementedException();
        }
    }
}
