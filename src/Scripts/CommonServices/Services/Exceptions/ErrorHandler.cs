using System;
using TellaDor.Log;

namespace TellaDor.Exceptions
{
    /// <summary>
    /// Collects the errors raised by services and orchestrators: logs each one and tells the listeners.
    /// </summary>
    public class ErrorHandler : IErrorHandler
    {
        private readonly IExtendedLogger logger = LogManager.Instance.GetLogger();

        public event Action<int, int, string> OnErrorRaised;

        public void RaiseError(int errorGroup, int errorCode, string reason)
        {
            logger.LogError("ErrorHandler", string.Format("[{0}-{1}] {2}", errorGroup, errorCode, reason));
            if (OnErrorRaised != null)
            {
                OnErrorRaised(errorGroup, errorCode, reason);
            }
        }
    }
}
