/*
 * Passes the maneuver action's axis to the vehicle's maneuver controller each frame through
 * SetInput. The controller is fetched after the base setup, and the module makes no enabled check.
 */
namespace VehicleDynamics.Input
{
    using System;
    using Rewired;

    /// <summary>
    /// Sets whether the maneuver function is enabled or disabled.
    /// </summary>
    [Serializable]
    public class ManeuverInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int maneuverId = 235;

        private IManeuver maneuverController;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            maneuverController = v.GetInteriorComponent<IManeuver>();
        }

        public override void Update()
        {
            float maneuverAxis = inputService.GetAxis(maneuverId);
            maneuverController.SetInput(maneuverAxis);
        }
    }
}
