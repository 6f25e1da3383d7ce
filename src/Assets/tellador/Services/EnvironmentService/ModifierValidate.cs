namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// A change asked of the environment is not allowed with its current configuration.
    /// </summary>
    public delegate void ModifierValidate();
}
