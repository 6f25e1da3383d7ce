namespace VehicleDynamics
{
    /// <summary>How the vehicle is driven: by wheels on axles (the graphic wheels are bound to the physic axles), or otherwise (tracks...).</summary>
    public enum PropulsionType
    {
        Axle,
        Track
    }
}
