/*
 * Sets up the online repository for Dica entities by overriding the base class's path properties.
 * Only GetAllPath supplies a route, while the by-id, post, put and delete paths all return
 * string.Empty.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using dalveTro.Domain.Entities;
using dalveTro.Service.Online.Base;
using dalveTro.Repository.Online.Contracts.Specifics;

namespace dalveTro.Repository.Online.Specifics
{
    public class DicaRepositoryOnline : RepositoryBaseOnline<Dica>, IDicaRepositoryOnline
    {
        #region Properties

        public override string GetAllPath
        {
            get
            {
                // Relative route with no leading slash, read through the GetAllPath override.
                return "youtube/getall";
            }
        }

        public override string GetByIdPath
        {
            get
            {
                return string.Empty;
            }
        }

        public override string PostPath
        {
            get
            {
                return string.Empty;
            }
        }

        public override string PutPath
        {
            get
            {
                return string.Empty;
            }
        }

        public override string DeletePath
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion
    }
}
