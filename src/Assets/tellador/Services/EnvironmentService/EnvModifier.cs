namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// A modifier of the instructor has been switched on or off.
    /// </summary>
    public delegate void EnvModifier(EnvironmentParams.TModifier modifier, bool isEnabled);
}
