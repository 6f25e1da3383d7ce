using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The container spreader of a reach stacker.
    /// </summary>
    public interface ISpreader
    {
        /// <summary>The transform of the moving spreader.</summary>
        Transform GetSpreader();

        /// <summary>Lift command, -1 (down) .. 1 (up).</summary>
        void SetLiftInput(float input);

        /// <summary>Tilt command, -1 .. 1.</summary>
        void SetTiltInput(float input);
    }
}
