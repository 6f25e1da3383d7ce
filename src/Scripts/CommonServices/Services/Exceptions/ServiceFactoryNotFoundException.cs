using System;

namespace TellaDor.Services
{
    /// <summary>
    /// This class defines an exception type to be used when a certian factory class for a particular
    /// kind of object has not been found.
    /// </summary>
    public class ServiceFactoryNotFoundException : Exception
    {
        public ServiceFactoryNotFoundException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the original exception as InnerException so the reason the lookup failed stays
        /// visible.
        /// </summary>
        public ServiceFactoryNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
