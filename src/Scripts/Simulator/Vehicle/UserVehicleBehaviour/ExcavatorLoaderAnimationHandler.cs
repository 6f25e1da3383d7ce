/*
 * Poses an excavator-loader model each frame. Swing, boom, arm and both bucket rotations are
 * copied from its controller onto the descriptor's axes, and then its four cylinders are aimed at
 * their links. The controller and the descriptor come from the container in InitWithDependencies,
 * which must run before OnUpdate.
 */
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using static MachineryDescriptor;

namespace TellaDor.Vehicles
{
    public class ExcavatorLoaderAnimationHandler : MachineryAnimationHandler, IUserVehicleBehaviourDeprecated
    {
        IExcavatorLoader excavatorController;
        private ExcavatorLoaderDescriptor descriptor;
        TriangleSolver triangleSolver;
        public override void InitWithDependencies(IContainer container)
        {
            excavatorController = container.GetVehicleComponent<IExcavatorLoader>();
            descriptor = container.GetVehicleComponent<ExcavatorLoaderDescriptor>();
            triangleSolver = new TriangleSolver(1);
        }

        public override void OnUpdate()
        {
            // Axes are set first so the cylinders read this frame's link positions.
            RotateMainAxes();
            UpdateCylinder(descriptor.boomToArmUpCylinder);
            UpdateCylinder(descriptor.boomToArmDownCylinder);
            UpdateCylinder(descriptor.boomToSwingCylinder);
            UpdateCylinder(descriptor.bucketToBoomCylinder);

        }

        void RotateMainAxes()
        {
            descriptor.swingAxis.localRotation = excavatorController.SwingLocalRotation;
            descriptor.boomAxis.localRotation = excavatorController.BoomLocalRotation;
            descriptor.armAxis.localRotation = excavatorController.ArmLocalRotation;
            descriptor.frontBucketAxis.localRotation = excavatorController.FrontBucketLocalRotation;
            // Front and rear buckets are separate axes, and each takes its own controller
            // rotation.
            descriptor.rearBucketAxis.localRotation = excavatorController.RearBucketLocalRotation;
        }
    }
}
