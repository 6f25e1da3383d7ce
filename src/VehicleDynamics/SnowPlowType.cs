namespace VehicleDynamics
{
    /// <summary>
    /// How the blades of a snow plow are arranged: a straight plow that throws the snow to one side, or a wedge (V)
    /// that opens a path throwing it to both sides.
    /// </summary>
    public enum SnowPlowType
    {
        Plow,
        Wedge
    }
}
