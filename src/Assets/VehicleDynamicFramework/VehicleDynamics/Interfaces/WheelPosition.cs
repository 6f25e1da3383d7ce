namespace VehicleDynamics
{
    /// <summary>
    /// Which wheel of an axle; same values as Vehicle Physics Pro's VehicleBase.WheelPos
    /// (Default is the left wheel, the only one of a single-wheel axle).
    /// </summary>
    public enum WheelPosition
    {
        Default = 0,
        Left = 0,
        Right = 1
    }
}
