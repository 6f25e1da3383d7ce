using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Components
{
    /// <summary>
    /// The state of one wheel as the vehicle physics computes it: ground contact and material, drive torque, tire force and slip.
    /// </summary>
    public interface IWheelState
    {
        bool grounded { get; }

        GroundMaterial groundMaterial { get; }

        GroundMaterialHit lastGroundHit { get; }

        float driveTorque { get; }

        Vector2 tireForce { get; }

        float combinedTireSlip { get; }

        float normalizedLoad { get; }

        float angularVelocity { get; }
    }
}
