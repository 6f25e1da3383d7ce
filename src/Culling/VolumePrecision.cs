namespace Core.CullingSystem
{
    /// <summary>
    /// Points of a volume tested against the camera: the center only, plus the side centers in XZ, plus top and
    /// bottom (Full), plus the eight corners (Double).
    /// </summary>
    public enum VolumePrecision
    {
        None,
        CenterXZ,
        Full,
        Double
    }
}
