/*
 * Makes the visible fork and mast follow the forklift's fork. Tilt rotates the rail piston, the
 * fork model is kept at a fixed offset from the fork transform, and the lift value scrubs the mast
 * animation.
 */
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics
{
    public partial class ForkliftAnimationHandler : IUserVehicleBehaviourDeprecated
    {
        private IFork fork;
        private ForkliftDescriptor descriptor;
        private Animator animator;
        private int runningMastStateHash;
        private float _initialForkHeight;

        /// <summary>
        /// Height above the starting fork height in centimetres, plus 3: a fork raised 0.5 m reads
        /// 53.
        /// </summary>
        public float ForkHeightInCms => (descriptor.Fork.position.y - _initialForkHeight) * 100f + 3f;

        public ForkliftAnimationHandler(IFork fork, ForkliftDescriptor descriptor)
        {
            this.fork = fork;
            this.descriptor = descriptor;
            animator = descriptor.MastAnimatorController;
            runningMastStateHash = animator.GetCurrentAnimatorStateInfo(1).shortNameHash;
            _initialForkHeight = descriptor.Fork.position.y;
            _forkOffset = fork.GetFork().InverseTransformPoint(descriptor.Fork.position);
        }

        public void OnUpdate()
        {
            // Slerp clamps t to 1, and at 60 fps 1000 * deltaTime is about 16.7, so the piston
            // effectively snaps to the tilt angle.
            descriptor.RailPiston.localRotation = Quaternion.Slerp(descriptor.RailPiston.localRotation, Quaternion.AngleAxis(fork.Tilt, Vector3.right), 1000f * Time.deltaTime);

            // TransformDirection applies only the fork's rotation to the stored offset before the
            // fork's position is added.
            Vector3 offsetWorld = fork.GetFork().TransformDirection(_forkOffset);
            descriptor.Fork.position = fork.GetFork().position + offsetWorld;
            descriptor.Fork.rotation = fork.GetFork().rotation;
            animator.Play(runningMastStateHash, 0, fork.Lift);
        }

        public void OnFixedUpdate()
        {
        }
    }
}
