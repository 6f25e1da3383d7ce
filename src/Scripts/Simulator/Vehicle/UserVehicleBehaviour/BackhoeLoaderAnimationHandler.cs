/*
 * Poses a backhoe loader model each frame from its controllers. Rotations from the excavator and
 * wheel-loader controllers are copied onto the descriptor's axes, then the hydraulic cylinders are
 * aimed at their links, the three bellcranks are solved from the new axis positions, and the
 * stabilizer pivots are moved. InitWithDependencies must run before OnUpdate, because it pulls all
 * three controllers and the descriptor out of the container.
 */
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using static MachineryDescriptor;

namespace TellaDor.Vehicles
{
    public class BackhoeLoaderAnimationHandler : MachineryAnimationHandler, IUserVehicleBehaviourDeprecated
    {
        IExcavator excavatorController;
        IWheelLoader wheelLoaderController;
        IStabilizers stabilizersController;
        private BackhoeLoaderDescriptor descriptor;
        TriangleSolver triangleSolver;

        public override void InitWithDependencies(IContainer container)
        {
            excavatorController = container.GetVehicleComponent<IExcavator>();
            wheelLoaderController = container.GetVehicleComponent<IWheelLoader>();
            stabilizersController = container.GetVehicleComponent<IStabilizers>();
            descriptor = container.GetVehicleComponent<BackhoeLoaderDescriptor>();
            // One solver is shared by all three bellcranks; each solve overwrites its results,
            // which UpdateBellcrank reads immediately afterwards.
            triangleSolver = new TriangleSolver(1);
        }

        public override void OnUpdate()
        {
            // Axes are rotated first so the cylinders and bellcranks below aim at this frame's
            // link positions.
            RotateMainAxes();
            UpdateCylinder(descriptor.ExcavatorSwingCylinder);
            UpdateCylinder(descriptor.ExcavatorBucketCylinder);
            UpdateCylinder(descriptor.ExcavatorStickCylinder);
            UpdateCylinder(descriptor.LoaderBoomCylinder);
            UpdateCylinder(descriptor.LoaderBucketCylinder);
            // The up vector is passed to the solver, and the ±1 corrector scales the solver's
            // direction used as the LookAt up hint; the loader boom passes its negated axis up and
            // the loader shovel passes -1.
            UpdateBellcrank(descriptor.ExcavatorBellcrank, triangleSolver, descriptor.ExcavatorBucketAxis.up, 1);
            UpdateBellcrank(descriptor.LoaderBoomBellcrank, triangleSolver, -descriptor.LoaderBoomAxis.up, 1);
            UpdateBellcrank(descriptor.LoaderShovelBellcrank, triangleSolver, descriptor.LoaderBucketAxis.up, -1);
            UpdateStabilizers();
        }

        void RotateMainAxes()
        {
            descriptor.ExcavatorSideshiftAxis.localRotation = excavatorController.SideshiftLocalRotation;
            // Sideshift is the one axis whose world position is copied as well as its rotation.
            descriptor.ExcavatorSideshiftAxis.position = excavatorController.SideshiftWorldPosition;
            descriptor.ExcavatorSwingAxis.localRotation = excavatorController.SwingLocalRotation;
            descriptor.ExcavatorBoomAxis.localRotation = excavatorController.BoomLocalRotation;
            descriptor.ExcavatorStickAxis.localRotation = excavatorController.StickLocalRotation;
            descriptor.ExcavatorBucketAxis.localRotation = excavatorController.BucketLocalRotation;
            descriptor.LoaderBoomAxis.localRotation = wheelLoaderController.BoomLocalRotation;
            descriptor.LoaderBucketAxis.localRotation = wheelLoaderController.BucketLocalRotation;
        }

        void UpdateStabilizers()
        {
            // Stabilizers are set by world position only; their rotation is left unchanged.
            descriptor.RightStabilizerAxis.position = stabilizersController.RightPosition;
            descriptor.LeftStabilizerAxis.position  = stabilizersController.LeftPosition;
        }

    }
}
