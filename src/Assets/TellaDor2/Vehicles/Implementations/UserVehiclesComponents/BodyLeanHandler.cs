/*
 * Rolls the rider's body about its local z axis in proportion to lean input, keeping the other two
 * Euler angles, and straightens it while the rider has fallen off.
 */
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics
{
    public class BodyLeanHandler : IUserVehicleBehaviourDeprecated
    {
        private IMotorcycleLean leanController;
        private Transform body;
        private float maxLean;
        private IFallOff fallOff;

        public BodyLeanHandler(IMotorcycleLean lean, BodyLeanDescriptor descriptor, IFallOff fallOff)
        {
            leanController = lean;
            body = descriptor.body;
            maxLean = descriptor.bodyMaxLean;
            this.fallOff = fallOff;
        }

        public void OnUpdate()
        {
            var angles = body.localRotation.eulerAngles;
            var leanInput = leanController.LeanInput;

            // Example: lean input 0.5 with bodyMaxLean 30 gives z = -15 degrees; the sign is
            // inverted relative to the input.
            angles.z = fallOff.IsFallOff ? 0f : -leanInput * maxLean;

            body.localRotation = Quaternion.Euler(angles);
        }

        public void OnFixedUpdate()
        {
        }
    }
}
