/*
 * Spins the front and rear wheel models to match their wheel colliders' angular position. Each
 * wheel's state index is looked up once in the constructor.
 */
using TellaDor.Vehicles;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class MotorcycleWheelHandler : IUserVehicleBehaviourDeprecated
    {
        private IWheels wheels;
        private WheelsDescriptor wheelsDescriptor;

        private int frontWheelIndex;
        private int rearWheelIndex;

        public MotorcycleWheelHandler(IWheels wheels, WheelsDescriptor descriptor)
        {
            this.wheels = wheels;
            wheelsDescriptor = descriptor;

            frontWheelIndex = wheels.GetWheelIndex(0, WheelPosition.Default);
            rearWheelIndex = wheels.GetWheelIndex(1, WheelPosition.Default);
        }

        public void OnUpdate()
        {
            // Descriptor axle 0 is paired with the front index and axle 1 with the rear index, so
            // the descriptor's axle order must match.
            UpdateWheel(frontWheelIndex, wheelsDescriptor.axles[0].uniqueWheel.wheel);
            UpdateWheel(rearWheelIndex, wheelsDescriptor.axles[1].uniqueWheel.wheel);
        }

        private void UpdateWheel(int index, Transform wheelTransform)
        {
            float angle = ((Components.VehicleDynamicWheelState)wheels.WheelStates()[index]).wheelCol.angularPosition;
            // angularPosition is in radians and is converted to degrees. The rotation is rebuilt
            // about x only, which resets y and z: π/2 gives 90 degrees.
            wheelTransform.localRotation = Quaternion.Euler(angle * Mathf.Rad2Deg, 0f, 0f);
        }

        public void OnFixedUpdate()
        {
        }
    }
}
