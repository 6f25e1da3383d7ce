namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// A sensor of the vehicle: it takes a new reading each time it is sampled (once a physics step).
    /// </summary>
    public interface ISensor
    {
        void Sample();
    }
}
