namespace VehicleDynamics
{
    /// <summary>
    /// The steering of a component-based vehicle, set from the wheel (-1 left .. 1 right).
    /// </summary>
    public interface ISteer
    {
        float NormalizedSteer { get; set; }
    }
}
