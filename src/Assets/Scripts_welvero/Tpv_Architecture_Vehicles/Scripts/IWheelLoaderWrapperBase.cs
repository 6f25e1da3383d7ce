using UnityEngine;

namespace VehicleDynamics {
    /// <summary>
    /// A boom with a tool (blade, ripper) moved by a Vehicle Physics Pro wheel loader rig: lift and tilt inputs (-1..1,
    /// zero while the engine does not work), their joint rotations and positions.
    /// </summary>
    public interface IWheelLoaderWrapperBase {
        float LiftInput { get; }
        float TiltInput { get; }

        Quaternion LiftLocalRotation { get; }
        Quaternion TiltLocalRotation { get; }

        float LiftPosition { get; }
        float TiltPosition { get; }

        void SetLiftInput(float input);
        void SetTiltInput(float input);
    }
}
