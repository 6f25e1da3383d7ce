namespace JALTALOR.ND.Traffic2
{
    /// <summary>
    /// Severity (errorCode argument of OnServiceFailed) of the Training Manager traffic services' errors.
    /// </summary>
    public static class ErrorType
    {
        public const int Warning = 0;
        public const int Error = 1;
        public const int Fatal = 2;
    }
}
