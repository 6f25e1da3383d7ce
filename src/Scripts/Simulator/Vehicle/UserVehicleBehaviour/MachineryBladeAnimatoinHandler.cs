/*
 * Animates a machinery blade. Each frame the blade controller's lift and tilt rotations are copied
 * to the descriptor's pivots, and the lift and tilt cylinders are re-aimed at their links. The
 * controller and descriptor come from the container in InitWithDependencies.
 */
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using static MachineryDescriptor;

namespace TellaDor.Vehicles
{
    public class MachineryBladeAnimatoinHandler : MachineryAnimationHandler {
        
        IMachineryBlade bladeController;
        MachineryBladeDescriptor bladeDescriptor;

        public override void InitWithDependencies(IContainer container)
        {
            bladeController = container.GetVehicleComponent<IMachineryBlade>();
            bladeDescriptor = container.GetVehicleComponent<MachineryBladeDescriptor>();
        }

        public override void OnUpdate()
        {
            // Pivots are set first so the cylinders follow the new link positions.
            RotateMainAxes();
            UpdateCylinder(bladeDescriptor.liftCylinder);
            UpdateCylinder(bladeDescriptor.tiltCylinder);
        }

        void RotateMainAxes()
        {
            bladeDescriptor.liftAngle.localRotation = bladeController.LiftLocalRotation;
            bladeDescriptor.tiltAngle.localRotation = bladeController.TiltLocalRotation;
        }
    }
}
