/*
 * Passes the clutch axis to the vehicle input's clutch pedal each Update, but only while the
 * gearbox fetched in Init reports that it is not automatic.
 */
using TellaDor.Services;
using Rewired;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class ClutchInput : VehicleComponentInput<IVehicleInput>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int clutchId = 27;

        private IGearbox gearbox;

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            gearbox = v.GetInteriorComponent<IGearbox>();
        }

        public override void Update()
        {
            if (gearbox.IsAutomatic()) return;
            float clutch = inputService.GetAxis(clutchId);
            component.SetClutchPedal(clutch);
        }
    }
}
