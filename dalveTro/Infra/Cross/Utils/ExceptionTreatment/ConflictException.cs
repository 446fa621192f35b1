using System;

namespace dalveTro.Infra.Cross.Utils.ExceptionTreatment
{
    /// <summary>
    /// ConflictException: a rule of the entity was broken.
    /// </summary>
    public class ConflictException : Exception
    {
        public ConflictException(string message) : base(message)
        {
        }
    }
}
