namespace VehicleDynamics
{
    /// <summary>
    /// The throttle of a component-based vehicle, set from the pedal.
    /// </summary>
    public interface IThrotle
    {
        float NormalizedThrotle { get; set; }
    }
}
