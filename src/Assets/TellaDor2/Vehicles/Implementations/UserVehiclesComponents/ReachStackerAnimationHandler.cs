/*
 * Keeps the visible spreader model locked to the reach stacker's spreader transform. The
 * constructor stores the model's position in spreader-local space and disables the mast animator,
 * so only OnUpdate's placement moves the model.
 */
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics
{
    public partial class ReachStackerAnimationHandler : IUserVehicleBehaviourDeprecated
    {
        private ISpreader _spreader;
        private ForkliftDescriptor descriptor;
        private Animator animator;
        private int runningMastStateHash;
        private float _initialForkHeight;

        public ReachStackerAnimationHandler(ISpreader spreader, ForkliftDescriptor descriptor)
        {
            _spreader = spreader;
            this.descriptor = descriptor;
            animator = descriptor.MastAnimatorController;
            runningMastStateHash = animator.GetCurrentAnimatorStateInfo(1).shortNameHash;
            _initialForkHeight = descriptor.Fork.position.y;
            _forkOffset = spreader.GetSpreader().InverseTransformPoint(descriptor.Fork.position);
            animator.enabled = false;
        }

        public void OnUpdate()
        {
            Transform spreader = _spreader.GetSpreader();
            // TransformPoint applies the spreader's position, rotation and scale to the stored
            // offset.
            descriptor.Fork.position = spreader.TransformPoint(_forkOffset);
            descriptor.Fork.rotation = spreader.rotation;
        }

        public void OnFixedUpdate()
        {
        }
    }
}
