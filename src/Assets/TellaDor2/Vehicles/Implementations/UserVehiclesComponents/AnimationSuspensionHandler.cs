/*
 * Drives a motorbike's suspension animation from wheel compression, and switches to a fixed sagged
 * pose while a suspension failure is active. The constructor subscribes to breakdown and repair
 * events and captures the states playing on animator layers 1 and 2. OnUpdate either scrubs those
 * states to each wheel's compression or, with the animator disabled, offsets the absorber
 * transform. Dispose must be called to drop the event subscriptions.
 */
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics.Breakdown;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class AnimationSuspensionHandler : IUserVehicleBehaviourDeprecated
    {
        IWheels wheels;
        Animator animator;

        int runningFrontStateHash;
        int runningRearStateHash;

        int frontWheelIndex;
        int rearWheelIndex;

        AnimationSuspensionDescriptor _animationSuspensionDescriptor;
        MotorbikeWheelDescriptor _wheelDescriptor;
        IBreakdownController _breakdownController;
        Transform _absorber;

        public AnimationSuspensionHandler(IWheels wheels, MotorbikeWheelDescriptor wheelDescriptor, AnimationSuspensionDescriptor descriptor, IBreakdownController breakdownController)
        {
            _breakdownController = breakdownController;
            _breakdownController.OnBrokendown += HandleOnVehicleBreakdown;
            _breakdownController.OnRepaired += HandleOnRepaired;

            this.wheels = wheels;
            animator = descriptor.animator;
            _animationSuspensionDescriptor = descriptor;
            _wheelDescriptor = wheelDescriptor;
            
            // The state hashes come from whatever state each layer is in at construction, so the
            // animator must already be in its running states here.
            runningFrontStateHash = animator.GetCurrentAnimatorStateInfo(1).shortNameHash;
            runningRearStateHash = animator.GetCurrentAnimatorStateInfo(2).shortNameHash;

            frontWheelIndex = wheels.GetWheelIndex(0, WheelPosition.Default);
            rearWheelIndex = wheels.GetWheelIndex(1, WheelPosition.Default);

            Transform uniqueWheelTransform = _wheelDescriptor.axles[0].uniqueWheel.wheel;
            // The absorber is the grandparent of the first axle's wheel transform, so the
            // hierarchy must have two levels above that wheel.
            _absorber = uniqueWheelTransform.parent.parent;
        }

        private void HandleOnRepaired(Breakdown.Breakdown breakdown)
        {
            if (breakdown is SuspensionFailure)
            {
                animator.enabled = true;
            }
        }

        private void HandleOnVehicleBreakdown(Breakdown.Breakdown breakdown)
        {
            if (breakdown is SuspensionFailure)
            {
                // Disabling the animator is what switches OnUpdate to the failure branch; repair
                // re-enables it.
                animator.enabled = false;
            }
        }

        public void OnUpdate()
        {
            var frontState = (Components.VehicleDynamicWheelState)wheels.WheelStates()[frontWheelIndex];
            var rearState = (Components.VehicleDynamicWheelState)wheels.WheelStates()[rearWheelIndex];

            if (animator.enabled)
            {
                // Play with a normalized time scrubs the clip instead of playing it, so a
                // compression of 0.25 shows the frame a quarter of the way through. When
                // OverrideBehaviour is set, the descriptor's override values replace both wheels'
                // compression.
                animator.Play(runningFrontStateHash, 1, _animationSuspensionDescriptor.OverrideBehaviour ? _animationSuspensionDescriptor.OverrideFrontSuspension : frontState.suspensionCompression);
                animator.Play(runningRearStateHash, 2, _animationSuspensionDescriptor.OverrideBehaviour ? _animationSuspensionDescriptor.OverrideRearSuspension : rearState.suspensionCompression);
            }
            else
            {
                // The offset is negated and written every frame while the animator is off, so a
                // descriptor offset of (0, 0.05, 0) lowers the absorber by 0.05 along local y.
                _absorber.localPosition = -_animationSuspensionDescriptor.SuspensionFailureOffset;
            }
        }

        public void Dispose()
        {
            _breakdownController.OnBrokendown -= HandleOnVehicleBreakdown;
            _breakdownController.OnRepaired -= HandleOnRepaired;
        }

        public void OnFixedUpdate()
        {
            
        }
    }
}
