using System;

namespace TellaDor.Services
{
    /// <summary>
    /// This class defines an exception type to be used if a variable is not found in the global cache.
    /// </summary>
    public class VariableNotFoundException : Exception
    {
        public VariableNotFoundException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the original exception as InnerException when a lookup failure is wrapped.
        /// </summary>
        public VariableNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
