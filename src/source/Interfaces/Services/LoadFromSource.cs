namespace TellaDor.Services
{
    /// <summary>
    /// Where the scenes of a scenery are loaded from.
    /// </summary>
    public enum LoadFromSource
    {
        /// <summary>From the asset bundles: the scene's bundle is loaded first (IBundleService).</summary>
        Bundle,

        /// <summary>From the scenes built with the player, straight through the scene loader.</summary>
        BuildSettings
    }
}
