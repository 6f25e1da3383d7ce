/// <summary>
/// Names, tags and layers the Training Manager gives the objects it draws, so it can find them again by
/// raycast or by name.
/// </summary>
public static class NameTemplates
{
    /// <summary>Layer of the traffic lane and connector ribbons (raycast target when picking a lane).</summary>
    public const string TrafficDrawerLayer = "TrafficDrawer";

    /// <summary>Separates the lane id from the connector index in the ribbons' names ("12_0").</summary>
    public const char Delimiter = '_';

    /// <summary>Name of a lane point marker, from its X and Z.</summary>
    public const string MiddlePointName = "TrafficPoint_{0:0.##}_{1:0.##}";

    /// <summary>Tag of the lane point markers.</summary>
    public const string TrafficPointTag = "TrafficPoint";

    /// <summary>Tag of the items placed with the Training Manager editor (right-clicking one opens its options panel).</summary>
    public const string EditorAssetTag = "P_TM_Editor_Asset";

    /// <summary>Name of the halo a smart trigger shows around itself (see SmartTrigger.SetHalo).</summary>
    public const string tm_string_halo = "Halo";
}
