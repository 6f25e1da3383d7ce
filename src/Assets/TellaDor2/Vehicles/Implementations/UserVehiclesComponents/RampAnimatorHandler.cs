/*
 * Copies the ramp controller's local position and rotation onto the ramp model on every update, so
 * the model follows the controller exactly with no smoothing.
 */
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics
{
    public class RampAnimatorHandler : IUserVehicleBehaviourDeprecated
    {
        private IRampControl ramp;
        private RampDescriptor descriptor;

        public RampAnimatorHandler(IRampControl ramp, RampDescriptor descriptor)
        {
            this.ramp = ramp;
            this.descriptor = descriptor;
        }

        public void OnUpdate()
        {
            descriptor.ramp.localPosition = ramp.LocalPosition;
            descriptor.ramp.localRotation = ramp.LocalRotation;
        }

        public void OnFixedUpdate()
        {
        }
    }
}
