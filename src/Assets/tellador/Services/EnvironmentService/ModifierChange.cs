namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// A modifier has been applied (enabled) or reverted (disabled).
    /// </summary>
    public delegate void ModifierChange(IModifierEnvironment modifierEnvironment);
}
