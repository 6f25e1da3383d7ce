// using TellaDor.Services.Console.Commands.Implementations; (no such namespace in the code base; nothing of it is used here)
using TellaDor.Vehicles;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class WheelLoaderAnimationHandler : MachineryAnimationHandler, IUserVehicleBehaviourDeprecated
    {
        private IWheelLoader wheelLoaderController;
        private WheelLoaderDescriptor descriptor;
        private TriangleSolver triangleSolver;

        public WheelLoaderAnimationHandler(IWheelLoader wheelLoader, WheelLoaderDescriptor descriptor)
        {
            wheelLoaderController = wheelLoader;
            this.descriptor = descriptor;

            triangleSolver = new TriangleSolver(sign: -1);
        }

        /// <summary>
        /// Replaces the constructor's controller and descriptor with container components and
        /// builds a new solver with the same sign.
        /// </summary>
        public override void InitWithDependencies(IContainer container)
        {
            wheelLoaderController = container.GetVehicleComponent<IWheelLoader>();
            descriptor = container.GetVehicleComponent<WheelLoaderDescriptor>();
            triangleSolver = new TriangleSolver(sign: -1);
        }

        /// <summary>
        /// This class's per-frame entry point is named Update and doesn't override OnUpdate. The
        /// main axes are rotated before the cylinders and the bellcrank are updated within the same
        /// call.
        /// </summary>
        public void Update()
        {
            RotateMainAxes();

            UpdateCylinder(descriptor.boomCylinder);
            UpdateCylinder(descriptor.bucketCylinder);

            // Steering cylinders are optional: each is updated only when its axis is assigned,
            // while the boom and bucket cylinders are always updated.
            if (descriptor.rightSteeringCylinder.axis != null)
                UpdateCylinder(descriptor.rightSteeringCylinder);
            if (descriptor.leftSteeringCylinder.axis != null)
                UpdateCylinder(descriptor.leftSteeringCylinder);

            UpdateBellcrank(descriptor.bellcrank, triangleSolver, -descriptor.transform.up, 1f);
        }

        private void RotateMainAxes()
        {
            // The three rotations are copied straight from the controller, with no smoothing.
            descriptor.steeringAxis.localRotation = wheelLoaderController.SteeringLocalRotation;
            descriptor.boomAxis.localRotation = wheelLoaderController.BoomLocalRotation;
            descriptor.bucketAxis.localRotation = wheelLoaderController.BucketLocalRotation;
        }
    }
}
