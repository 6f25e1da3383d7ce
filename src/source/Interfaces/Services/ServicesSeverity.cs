namespace TellaDor.Services
{
    /// <summary>
    /// Severity a service reports through OnServiceFailed (errorCode), with the values of SeverityError.
    /// </summary>
    public static class ServicesSeverity
    {
        public const int WARNING = (int)SeverityError.WARNING;
        public const int ERROR = (int)SeverityError.ERROR;
        public const int FATAL = (int)SeverityError.FATAL;
    }
}
