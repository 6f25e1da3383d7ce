namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Why an audio service failed to initialize (groupError argument of OnServiceFailed).
    /// </summary>
    public static class ServiceFailedReason
    {
        /// <summary>The service was initialized twice (a second instance is in the scene).</summary>
        public const int ServiceInstancedTwice = 1;
    }
}
