using System;

namespace TellaDor.Services
{
    /// <summary>
    /// This class defines an exception type to be used when a Locator Service is not initialized
    /// properly or there is an internal error of the service itself.
    /// </summary>
    public class ServiceLocatorException : Exception
    {
        public ServiceLocatorException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the internal failure as InnerException so the locator error still carries its
        /// cause.
        /// </summary>
        public ServiceLocatorException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
