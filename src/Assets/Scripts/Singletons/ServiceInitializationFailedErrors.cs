namespace TellaDor.Services
{
    /// <summary>
    /// Error codes of the ErrorGroups.ServiceInitializationFailed group.
    /// </summary>
    public enum ServiceInitializationFailedErrors
    {
        /// <summary>A second instance of a scene service was initialized (MonoService.SERVICE_INITIALIZED_TWICE).</summary>
        InstancedTwice = 1
    }
}
