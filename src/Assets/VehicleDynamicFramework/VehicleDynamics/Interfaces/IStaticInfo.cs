namespace VehicleDynamics
{
    /// <summary>
    /// Fixed figures of the vehicle model (from its data sheet), read as an interior component.
    /// </summary>
    public interface IStaticInfo
    {
        /// <summary>Top speed of the vehicle in km/h.</summary>
        float MaxSpeed { get; }
    }
}
