namespace TellaDor.Services
{
    /// <summary>
    /// Error groups a service reports through OnServiceFailed (groupError).
    /// </summary>
    public static class ServicesErrors
    {
        /// <summary>A second instance of a service that must be unique was initialized (same value as ExceptionError.SERVICE_NOT_UNIQUE).</summary>
        public const int DUPLICATED_SERVICE = (int)ExceptionError.SERVICE_NOT_UNIQUE;
    }
}
