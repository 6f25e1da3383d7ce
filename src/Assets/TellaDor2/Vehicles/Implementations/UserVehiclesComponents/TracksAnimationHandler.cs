/*
 * Sets each track's animator Speed parameter so the track animation moves at the wheel's surface
 * speed. The constructor can set the fields, and InitWithDependencies replaces them by recomputing
 * the same values from container components.
 */
using TellaDor.Vehicles;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class TracksAnimationHandler : MachineryAnimationHandler, IUserVehicleBehaviourDeprecated
    {
        private VehicleBase vehicle;
        private TracksDescriptor tracksDescriptor;
        private float trackDefaultSpeed;

        private int leftWheelIndex;
        private int rightWheelIndex;

        public TracksAnimationHandler(VehicleBase vehicle, TracksDescriptor tracksDescriptor)
        {
            this.vehicle = vehicle;
            this.tracksDescriptor = tracksDescriptor;

            // Reference speed for an animator Speed of 1: trackLength 4 with moveClipLength 2
            // gives 2.
            this.trackDefaultSpeed = tracksDescriptor.trackLength / tracksDescriptor.moveClipLength;

            leftWheelIndex = vehicle.GetWheelIndex(0, VehicleBase.WheelPos.Default);
            // Both tracks pass 0 as the first argument and differ only in wheel position, Default
            // for left and Right for right.
            rightWheelIndex = vehicle.GetWheelIndex(0, VehicleBase.WheelPos.Right);
        }

        public override void InitWithDependencies(IContainer container)
        {
            vehicle = container.GetVehicleComponent<VehicleBase>();
            tracksDescriptor = container.GetVehicleComponent<TracksDescriptor>();

            this.trackDefaultSpeed = tracksDescriptor.trackLength / tracksDescriptor.moveClipLength;

            leftWheelIndex = vehicle.GetWheelIndex(0, VehicleBase.WheelPos.Default);
            rightWheelIndex = vehicle.GetWheelIndex(0, VehicleBase.WheelPos.Right);
        }

        public override void OnUpdate()
        {
            UpdateAnimator(vehicle.wheelState[leftWheelIndex], tracksDescriptor.leftTrack);
            UpdateAnimator(vehicle.wheelState[rightWheelIndex], tracksDescriptor.rightTrack);
        }

        public void OnFixedUpdate()
        {
            
        }

        private void UpdateAnimator(VehicleBase.WheelState wheel, Animator animator)
        {
            // Surface speed is angular velocity times radius: 5 rad/s on a 0.4 radius gives 2,
            // which against a reference of 2 sets Speed to 1. Reversing gives a negative Speed.
            float vehicleSpeed = wheel.angularVelocity * wheel.wheelCol.radius;
            float normalizedSpeed = vehicleSpeed / trackDefaultSpeed;

            animator.SetFloat("Speed", normalizedSpeed);
        }
    }
}
