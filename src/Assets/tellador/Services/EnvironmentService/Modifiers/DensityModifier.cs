namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The entries of FogModifier.DensityGlobalList: the fog's own density, what the fog lights take away, and
    /// what the full beam and the dipped beam add.
    /// </summary>
    public enum DensityModifier
    {
        BASE,
        ANTIFOG,
        LIGHTS_UP,
        LIGHTS_LOW
    }
}
