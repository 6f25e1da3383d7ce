using System;

namespace TellaDor.Services
{
    /// <summary>
    /// This class defines an exception type to be used when a certain request yields to an inconsistent
    /// or NULL value.
    /// </summary>
    public class InconsistentServiceDataException : Exception
    {
        public InconsistentServiceDataException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the original exception as InnerException so its stack trace survives the wrapping.
        /// </summary>
        public InconsistentServiceDataException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
