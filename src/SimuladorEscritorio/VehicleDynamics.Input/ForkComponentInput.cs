/*
 * Maps the lift, tilt, side-shift and forward-shift axes straight onto the lifter's normalized
 * speed commands each frame, and two buttons onto fork separation 0 or 1.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class ForkComponentInput : VehicleComponentInput<ILifter> {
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
        [ActionId(typeof(RewiredActions))]
        public int forkCloseId = 0x17f;
        [ActionId(typeof(RewiredActions))]
        public int forkFarId = 0x180;

        public override void Update() {
            // isReady is set in Init (input service present and module enabled), so nothing is
            // written before Init has run.
            if(!isReady) { return; }
            component.NormalizedLifterSpeedCmd = inputService.GetAxis(liftId);
            component.NormalizedTiltSpeedCmd = inputService.GetAxis(tiltId);
            component.NormalizedSideSpeedCmd = inputService.GetAxis(sideShiftId);
            component.NormalizedShiftSpeedCmd = inputService.GetAxis(forwardShiftId);

            // These are held checks, not press checks, so separation is set again every frame
            // while a button is held; if both are held, the far command runs last and 1 wins.
            if(inputService.GetButton(forkCloseId)) {
                component.SetForkSeparation(0);
            }
            if(inputService.GetButton(forkFarId)) {
                component.SetForkSeparation(1);
            }
        }
    }
}
