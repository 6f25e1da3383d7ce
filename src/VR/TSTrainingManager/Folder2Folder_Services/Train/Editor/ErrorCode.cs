namespace JALTALOR.ND.Traffic2
{
    /// <summary>
    /// Error codes (groupError argument of OnServiceFailed) of the Training Manager traffic services.
    /// </summary>
    public static class ErrorCode
    {
        /// <summary>The service was initialized twice (a second instance is in the scene).</summary>
        public const int ServiceAlreadyInit = 1;
    }
}
