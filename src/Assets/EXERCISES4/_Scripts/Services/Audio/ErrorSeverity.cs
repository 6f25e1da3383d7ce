namespace TellaDor.Services.Audio
{
    /// <summary>
    /// How serious an audio service's failure is (errorCode argument of OnServiceFailed).
    /// </summary>
    public static class ErrorSeverity
    {
        /// <summary>Only to be told: the service goes on working.</summary>
        public const int Info = 0;
    }
}
