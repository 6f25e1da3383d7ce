using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>Air drag on the vehicle, wind included.</summary>
    public interface IDragForce
    {
        /// <summary>Wind speed now blowing on the vehicle, in m/s.</summary>
        float WindIntensity { get; }

        /// <summary>Wind velocity (where it blows to), in m/s.</summary>
        Vector3 Wind { get; }

        /// <summary>Drag force applied to the vehicle in the last physics step, in N (world axes).</summary>
        Vector3 Force { get; }
    }
}
