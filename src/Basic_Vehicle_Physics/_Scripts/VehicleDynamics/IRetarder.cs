namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's retarder (hydraulic/electric brake on the driveline): its torque settings.
    /// </summary>
    public interface IRetarder
    {
        /// <summary>True when the physics vehicle has a retarder block with settings.</summary>
        bool HasSettings { get; }

        float MaxTorque { get; set; }

        float PeakTorque { get; set; }
    }
}
