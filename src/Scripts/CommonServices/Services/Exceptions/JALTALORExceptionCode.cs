namespace TellaDor.Exceptions
{
    /// <summary>
    /// Error groups of the services' failures (OnServiceFailed groupError).
    /// </summary>
    public static class JALTALORExceptionCode
    {
        public const int SCENE_INITIALIZATION_FAULT = 50;
        public const int DATA_BUS_READ_VALUE = 51;
    }
}
