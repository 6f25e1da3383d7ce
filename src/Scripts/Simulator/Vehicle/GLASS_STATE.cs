namespace TellaDor.Services.EnvironmentService.Enums
{
    /// <summary>
    /// State of the inner face of the vehicle's glass.
    /// </summary>
    public enum GLASS_STATE
    {
        /// <summary>Clear glass.</summary>
        CLEAN,

        /// <summary>Fogged up by condensation (cold outside, no demister).</summary>
        FOGGED
    }
}
