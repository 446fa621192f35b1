/*
 * Ties an IdUsuario to a Latitude and Longitude pair of doubles, with no range checks.
 */
using System;

namespace dalveTro.Domain.Entities
{
    /// <summary>
    /// UserLocation.
    /// </summary>
    public class UserLocation
    {
        public int IdUsuario { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
