/*
 * Binds input to a VehiclePhysics vehicle. Setup takes the vehicle's VehicleBase and disables each
 * VPStandardInput beneath it, inactive ones included. The component's enabled flag then follows
 * IsNotNull on that controller.
 */
namespace VehicleDynamics.Input
{
    using System.Linq;
    using TellaDor.Vehicles;
    using VehiclePhysics;

    public class VehicleDynamicsProBasicInput : BaseInput
    {
        #region init

        private VehicleBase vehicleController;

        protected override void InternalInit(IVehicle vehicle)
        {
            vehicleController = ((Vehicle) vehicle).VehicleBase;
            vehicleController.GetComponentsInChildren<VPStandardInput>(true).ToList().ForEach(input => input.enabled = false);
        }

        protected override void DetermineEnabled()
        {
            // Also called from Init before any vehicle is set, while the controller field is still
            // unset.
            enabled = vehicleController.IsNotNull();
        }

        #endregion
    }
}
