namespace VehicleDynamics
{
    /// <summary>
    /// Service brake and hand brake of a component-based vehicle, set from the pedals (0..1).
    /// </summary>
    public interface IExtendedBrakes
    {
        float NormalizedBrakeTorque { get; set; }

        float NormalizedHandBrakeTorque { get; set; }

        bool HandBrakeEngaged { get; set; }
    }
}
