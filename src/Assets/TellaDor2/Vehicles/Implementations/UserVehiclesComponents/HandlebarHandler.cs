/*
 * Turns the handlebar model about its local y axis by the steering input times maxAngle on each
 * update, keeping the x and z angles.
 */
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics
{
    public class HandlebarHandler : IUserVehicleBehaviourDeprecated
    {
        private IVehicleInput input;
        private Transform handlerbarTransform;
        private float maxAngle;

        public HandlebarHandler(IVehicleInput input, HandlebarDescriptor descriptor)
        {
            this.input = input;
            handlerbarTransform = descriptor.handlebar;
            maxAngle = descriptor.maxAngle;
        }

        public void OnUpdate()
        {
            // Example: steer -0.5 with maxAngle 40 gives -20 degrees.
            float newAngle = input.Steer() * maxAngle;
            var angles = handlerbarTransform.localRotation.eulerAngles;

            handlerbarTransform.localRotation = Quaternion.Euler(angles.x, newAngle, angles.z);
        }

        public void OnFixedUpdate()
        {
        }
    }
}
