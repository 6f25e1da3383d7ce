/*
 * Copies the hauler's brake controls onto the brakes component each frame. Load-dump and parking
 * brakes are read as held buttons, and the service brake and retarder as axis values.
 */
using System;

namespace VehicleDynamics.Input
{
    using Rewired;

    /// <summary>
    /// Mapping of wired brakes with user input for haulers
    /// </summary>
    [Serializable]
    public class RigidFrameHaulerBrakesInput : VehicleComponentInput<IRigidFrameHaulerBrakes>
    {

        [ActionIdProperty(typeof(RewiredActions))]
        public int loadingBrakeID = 398;
        [ActionIdProperty(typeof(RewiredActions))]
        public int parkingBrakeID = 29;
        /// <summary>
        /// Has no default value, so it reads action 0 unless set in the inspector.
        /// </summary>
        [ActionIdProperty(typeof(RewiredActions))]
        public int serviceBrakeID;
        [ActionIdProperty(typeof(RewiredActions))]
        public int retarderPedalID = 404;

        private IVehicleInput vehicleInput;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);

            vehicleInput = v.GetInteriorComponent<IVehicleInput>();
        }

        /// <summary>
        /// Every value is overwritten each frame, so releasing a button clears its brake on the
        /// next frame.
        /// </summary>
        public override void Update()
        {
            component.LoadDumpBrake = inputService.GetButton(loadingBrakeID);
            component.ParkingBrake = inputService.GetButton(parkingBrakeID);
            component.ServiceBrake = inputService.GetAxis(serviceBrakeID);
            component.RetarderPedal = inputService.GetAxis(retarderPedalID);
        }
    }
}
