/*
 * Turns buttons into automatic-gearbox commands. Init picks the starting mode from which of the D
 * and R buttons are held at that moment, and each frame Update steps the mode up or down on
 * presses and jumps to D, R or N on their presses.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class GearComponentInput : VehicleComponentInput<IGearboxExtended> {
        [ActionId(typeof(RewiredActions))]
        public int gearShiftUp = 94;
        [ActionId(typeof(RewiredActions))]
        public int gearShiftDown = 95;
        [ActionId(typeof(RewiredActions))]
        public int gearAutoF = 379;
        [ActionId(typeof(RewiredActions))]
        public int gearAutoR = 380;
        [ActionId(typeof(RewiredActions))]
        public int gearAutoN = 54;

        public override void Init(IVehicle v, IInputService inputService) {

            base.Init(v, inputService);

            // iniciar el modo automático, ahora es posible por el botón -> gearAutoN
            GearboxAutomaticGear gear = GearboxAutomaticGear.N;
            // These are held checks: if both D and R are held at Init, R is checked last and wins;
            // with neither held the gearbox starts in N.
            if(inputService.GetButton(gearAutoF)) {
                gear = GearboxAutomaticGear.D;
            }
            if(inputService.GetButton(gearAutoR)) {
                gear = GearboxAutomaticGear.R;
            }
            component.SetAutomaticMode(gear);

        }

        public override void Update() {

            // IsReady() also rechecks enabled, so disabling the module after Init stops updates.
            if(!IsReady()) { return; }

            // GetButtonDown is true only on the frame the button goes down, so holding a shift
            // button moves one step per press, not one per frame.
            if(inputService.GetButtonDown(gearShiftUp)) {
                component.ShiftAutomaticMode(+1);
            }
            if(inputService.GetButtonDown(gearShiftDown)) {
                component.ShiftAutomaticMode(-1);
            }

            // inputs para poner el cambio en automático (D) ó (R) o (N) 
            // neutro
            if(inputService.GetButtonDown(gearAutoF)) {
                component.SetAutomaticMode(GearboxAutomaticGear.D);
            }
            if(inputService.GetButtonDown(gearAutoR)) {
                component.SetAutomaticMode(GearboxAutomaticGear.R);
            }
            // If several mode buttons go down in the same frame, the last one checked wins, in the
            // order D, R, N, so N takes priority.
            if(inputService.GetButtonDown(gearAutoN)) {
                component.SetAutomaticMode(GearboxAutomaticGear.N);
            }
        }
    }
}
