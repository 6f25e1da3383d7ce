using UnityEngine;

namespace VehicleDynamics
{
    public partial class ReachStackerAnimationHandler
    {
        /// <summary>
        /// Where the visual forks sit in the frame of the spreader, taken at start.
        /// </summary>
        private Vector3 _forkOffset;
    }
}
