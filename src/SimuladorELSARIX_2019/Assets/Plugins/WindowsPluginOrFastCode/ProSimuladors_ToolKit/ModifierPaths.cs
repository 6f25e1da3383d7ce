/*
 * Gives the base asset folder for environment presets plus folder fragments that each start with a
 * slash, so they append directly: Path + Resources + Fog gives
 * ".../EnvironmentPresets/Resources/Fog".
 */
using UnityEngine;

/// <summary>
/// Modifiers paths
/// </summary>
public class ModifierPaths
{
    public static readonly string Path = "Assets/content_common/art_common/Modules/Environment/EnvironmentPresets";
    public static readonly string Resources = "/Resources";

    public static readonly string Ambient = "/Ambient";
    public static readonly string Aquaplaning = "/Aquaplaning";
    public static readonly string ArtificialLight = "/ArtificialLight";
    /// <summary>
    /// The field name and the folder differ: DegradedAsphalt points at "/Asphalt".
    /// </summary>
    public static readonly string DegradedAsphalt = "/Asphalt";
    public static readonly string Fog = "/Fog";
    public static readonly string Hail = "/Hail";
    public static readonly string Icy = "/Icy";
    public static readonly string Oil = "/Oil";
    public static readonly string Rainy = "/Rainy";
    public static readonly string Snow = "/Snow";
    public static readonly string Wind = "/Wind";
    /// <summary>
    /// This is a folder of its own, separate from Icy.
    /// </summary>
    public static readonly string IcyAdherence = "/IcyAdherence";
}
