namespace TellaDor.Services
{
    /// <summary>
    /// Error groups a service reports in its OnServiceFailed event (the groupError argument).
    /// </summary>
    public static class ErrorGroups
    {
        public const int ServiceInitializationFailed = TellaDor.Exceptions.JALTALORExceptionCode.SCENE_INITIALIZATION_FAULT;
    }
}
