namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment configuration has changed.
    /// </summary>
    public delegate void EnvironmentConfig(IEnvironmentConfiguration environmentConfiguration);
}
