namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The preset of one kind of modifier of the environment (the values its manager applies).
    /// </summary>
    public interface IModifierEnvironment
    {
        /// <summary>
        /// Name of the preset, for the logs.
        /// </summary>
        string ConfigurationId { get; }

        EnvironmentParams.TModifiers ModifierType { get; }
    }
}
