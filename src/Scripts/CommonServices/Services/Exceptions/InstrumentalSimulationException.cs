namespace TellaDor.Exceptions
{
    /// <summary>
    /// Error of the instrumented simulation services (telemetry, statistics): the error groups they report failures with.
    /// </summary>
    public class InstrumentalSimulationException : SMKException
    {
        /// <summary>
        /// Error groups (OnServiceFailed groupError).
        /// </summary>
        public static class ExceptionCode
        {
            /// <summary>A configuration value or context variable the service needs is missing.</summary>
            public const int FW_CONFIGURATION = 60;

            /// <summary>The service could not set itself up.</summary>
            public const int FW_INITIALIZATION = 61;

            /// <summary>The service was misused while running (e.g. initialized twice).</summary>
            public const int RUNTIME_ERROR = 62;
        }

        public InstrumentalSimulationException(int errorGroup, int errorCode, string message) : base(errorGroup, errorCode, message)
        {
        }
    }
}
