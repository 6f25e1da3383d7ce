using System;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// The codes a scene service (the telemetry service) reports through OnServiceFailed:
    /// what went wrong (ErrorCode) and how serious it is (ErrorCritic).
    /// </summary>
    public class SampleServiceException : Exception
    {
        public static class ErrorCode
        {
            public const int ServiceCalledTwice = 1;
            public const int BabelDefault = 2;
        }

        public enum ErrorCritic
        {
            Warning,
            Error,
            Fatal
        }

        public SampleServiceException(string message) : base(message)
        {
        }
    }
}
