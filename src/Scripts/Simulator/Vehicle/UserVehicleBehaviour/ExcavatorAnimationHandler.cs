/*
 * Poses an excavator model each frame. The controller's swing, boom, stick and bucket rotations
 * are copied onto the descriptor's axes, then the three cylinders are aimed at their links and the
 * bucket bellcrank is solved. InitWithDependencies must run first to fetch the controller and the
 * descriptor.
 */
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using static MachineryDescriptor;

namespace TellaDor.Vehicles
{
    public class ExcavatorAnimationHandler : MachineryAnimationHandler, IUserVehicleBehaviourDeprecated
    {
        IExcavator excavatorController;
        private ExcavatorDescriptor descriptor;
        TriangleSolver triangleSolver;
        public override void InitWithDependencies(IContainer container)
        {
            excavatorController = container.GetVehicleComponent<IExcavator>();
            descriptor = container.GetVehicleComponent<ExcavatorDescriptor>();
            // Solver is created once and reused every frame.
            triangleSolver = new TriangleSolver(1);
        }

        public override void OnUpdate()
        {
            // Rotations go first because cylinder and bellcrank placement read the axis positions
            // they produce.
            RotateMainAxes();
            UpdateCylinder(descriptor.boomCylinder);
            UpdateCylinder(descriptor.stickCylinder);
            UpdateCylinder(descriptor.bucketCylinder);
            // The -1 corrector inverts the solver's direction, which serves as the LookAt up hint
            // for both bellcrank parts.
            UpdateBellcrank(descriptor.bellcrank, triangleSolver, descriptor.bucketAxis.up, -1);
        }

        void RotateMainAxes()
        {
            descriptor.swingAxis.localRotation = excavatorController.SwingLocalRotation;
            descriptor.boomAxis.localRotation = excavatorController.BoomLocalRotation;
            descriptor.stickAxis.localRotation = excavatorController.StickLocalRotation;
            descriptor.bucketAxis.localRotation = excavatorController.BucketLocalRotation;
        }
    }
}
