/*
 * Mirrors the dumper controller's dump rotation onto the model's dump axis and updates its
 * telescopic cylinder on each OnUpdate. Dependencies come from the container in
 * InitWithDependencies, which must run before OnUpdate.
 */
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics
{
    internal class DumperAnimationHandler : MachineryAnimationHandler, IUserVehicleBehaviourDeprecated
    {
        private DumperDescriptor dumperDescriptor;
        private IDumper dumperController;

        public override void InitWithDependencies(IContainer container)
        {
            dumperController = container.GetVehicleComponent<IDumper>();
            dumperDescriptor = container.GetVehicleComponent<DumperDescriptor>();

        }

        public override void OnUpdate()
        {
            RotateDump();
            UpdateTelescopicCylinder(dumperDescriptor.telescopicCylinder);
        }

        private void RotateDump()
        {
            // The rotation is copied rather than blended, so the model axis matches the controller
            // on every update.
            dumperDescriptor.dumpAxis.localRotation = dumperController.DumpLocalRotation;
        }

        public void FixedUpdate()
        {
        }
    }
}
