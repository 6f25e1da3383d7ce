/*
 * Maps a mode selector onto the hydraulic RPM control, calling SetMode only when the selected mode
 * changes, and passes the hand accelerator axis and the idling button through every frame.
 */
using UnityEngine;
using System;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class HydraulicRpmModeInput : VehicleComponentInput<IHydraulicRPMControl> {


        [ActionId(typeof(RewiredActions))]
        public int EcoModeInput = 408;
        [ActionId(typeof(RewiredActions))]
        public int PowerModeInput = 406;
        [ActionId(typeof(RewiredActions))]
        public int MaxPowerModeInput = 407;
        [ActionId(typeof(RewiredActions))]
        public int handAcceleratorInput = 415;
        [ActionId(typeof(RewiredActions))]
        public int IdlingModeInput = 416;


        /// <summary>
        /// Last mode sent; it starts at the enum's default value, so the first frame calls SetMode
        /// only if the selector differs from that default.
        /// </summary>
        private HydraulicRPMControl.Mode prevMode;
        private bool prevValue;

        public override void Update() {
            // SetMode is called only on a change, so the control keeps its mode between frames
            // without being re-set.
            if(prevMode != ChangePosition()) {
                component.SetMode(ChangePosition());
            }
            prevMode = ChangePosition();

            float handAccelerator = inputService.GetAxis(handAcceleratorInput);
            component.SetAccelerator(handAccelerator);

            bool isIdlingModeActive = inputService.GetButton(IdlingModeInput);
            component.UpdateIdlingMode(isIdlingModeActive);
        }

        private HydraulicRPMControl.Mode ChangePosition() {

            bool pos1 = inputService.GetButton(EcoModeInput);
            bool pos2 = inputService.GetButton(PowerModeInput);
            bool pos3 = inputService.GetButton(MaxPowerModeInput);


            // Eco is checked before MaxPower, so Eco wins if both are held; with neither held the
            // result falls back to POWER.
            if(pos1) {
                return HydraulicRPMControl.Mode.ECO;
            }

            if(pos3) {
                return HydraulicRPMControl.Mode.HIGH_POWER;
            }

            return HydraulicRPMControl.Mode.POWER;
        }

    }
}
