/*
 * Passes the lift, tilt, side-shift and forward-shift axes to an IFork component each frame and,
 * when enableReversedClutch is set, also writes a clutch value straight into the vehicle base's
 * data store through SetValue. The Obsolete attribute points to ForkComponentInput.
 */
using System;
using UnityEngine;
using VehiclePhysics;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    [System.Obsolete("Usar ForkComponentInput")]
    public class ForkInput : VehicleComponentInput<IFork> {
        [ActionId(typeof(RewiredActions))]
        public int liftId = 0x131;
        [ActionId(typeof(RewiredActions))]
        public int tiltId = 0x132;
        [ActionId(typeof(RewiredActions))]
        public int sideShiftId = 0x133;
        [ActionId(typeof(RewiredActions))]
        public int forwardShiftId = 0x134;
        [ActionId(typeof(RewiredActions))]
        public int lightsTinesId = 0x13e;
        public bool enableReversedClutch;
        private bool prevLightTines = false;
        private VehicleBase vehicleBase;

        public override void Init(IVehicle v, IInputService inputService) {
            // The cast to the concrete Vehicle reaches its VehicleBase, so Init throws
            // InvalidCastException for any other IVehicle implementation.
            vehicleBase = ((Vehicle)v).VehicleBase;

            base.Init(v, inputService);
        }

        public override void Update() {
            float lifter = inputService.GetAxis(liftId);
            float tilter = inputService.GetAxis(tiltId);
            float sideShifter = inputService.GetAxis(sideShiftId);
            float forwardShifter = inputService.GetAxis(forwardShiftId);
            if(inputService.GetButtonDown(lightsTinesId)) {
                prevLightTines = !prevLightTines;
            }
            component.SetLiftInput(lifter);
            component.SetTiltInput(tilter);
            component.SetSideShifter(sideShifter);
            component.SetForwardShifter(forwardShifter);

            if(enableReversedClutch) {
                SetReversedClutch(26, 1);
            }
        }

        private void SetReversedClutch(int axisId, int idValue) {
            int clutch = Utils.Float2ODBII(inputService.GetAxis(axisId), 10000);
            // Axis 27 acts as a gate: below 0.5 the written value is 0, and only at 0.5 or above
            // does the converted reading of axisId go through.
            if(inputService.GetAxis(27) < 0.5f) {
                SetValue(idValue, 0);
                return;
            }

            SetValue(idValue, clutch);
        }


        /// <summary>
        /// Writes into vehicleBase.data with 0 as the first argument and idValue as the key, so
        /// Init must have run first or vehicleBase is still null.
        /// </summary>
        protected override void SetValue(int idValue, int value) {
            vehicleBase.data.Set(0, idValue, value);
        }
    }
}
