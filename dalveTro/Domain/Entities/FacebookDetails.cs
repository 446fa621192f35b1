/*
 * Holds Id, Nome and Email as strings; this Id is a string, while Usuario.Facebook_ID is a long.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// FacebookDetails.
    /// </summary>
    public class FacebookDetails
    {
        public string Id { get; set; }
        public string Nome { get; set; }
        public string Email { get; set; }
    }
}
