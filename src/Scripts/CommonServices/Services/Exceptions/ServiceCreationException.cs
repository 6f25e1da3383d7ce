using System;

namespace TellaDor.Services
{
    /// <summary>
    /// This class defines an exception type to be used when a service fails to instantiate
    /// because of an internal error or an external unrecoverable error.
    /// </summary>
    public class ServiceCreationException : Exception
    {
        public ServiceCreationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as InnerException so the root cause of the creation error
        /// is not lost.
        /// </summary>
        public ServiceCreationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
