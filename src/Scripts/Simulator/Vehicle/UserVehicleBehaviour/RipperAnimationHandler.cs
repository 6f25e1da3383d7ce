/*
 * Animates a ripper attachment: each frame the controller's lift and tilt rotations are copied to
 * the descriptor's pivots, and the lift and tilt cylinders are re-aimed at their links.
 */
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using static MachineryDescriptor;

namespace TellaDor.Vehicles
{
    public class RipperAnimationHandler : MachineryAnimationHandler {
        
        IRipper riperController;
        RipperDescriptor descriptor;

        public override void InitWithDependencies(IContainer container)
        {
            riperController = container.GetVehicleComponent<IRipper>();
            descriptor = container.GetVehicleComponent<RipperDescriptor>();
        }

        public override void OnUpdate()
        {
            // Pivots are set before the cylinders, which read the moved link positions.
            RotateMainAxes();
            UpdateCylinder(descriptor.liftCylinder);
            UpdateCylinder(descriptor.tiltCylinder);
        }

        void RotateMainAxes()
        {
            descriptor.liftAngle.localRotation = riperController.LiftLocalRotation;
            descriptor.tiltAngle.localRotation = riperController.TiltLocalRotation;
        }
    }

}
