using UnityEngine;

namespace VehicleDynamics
{
    public partial class ForkliftAnimationHandler
    {
        /// <summary>
        /// Where the visual forks sit in the frame of the physics fork, taken at start; each frame the visual forks
        /// are placed at this offset from the physics fork.
        /// </summary>
        private Vector3 _forkOffset;
    }
}
