namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The delegates of the environment events.
    /// </summary>
    public static class EnvironmentEventDelegate
    {
        /// <summary>
        /// The environment event has started (isEnabled) or stopped, or changed.
        /// </summary>
        public delegate void EnvEvent(IEnvironmentEvent environmentEvent, bool isEnabled);
    }
}
