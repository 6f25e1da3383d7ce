/*
 * Forwards the lift and tilt axes unchanged to the spreader component each frame once the module
 * is ready.
 */
using System;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class SpreaderInput : VehicleComponentInput<ISpreader> {
        [ActionId(typeof(RewiredActions))]
        public int liftId = 0x131;
        [ActionId(typeof(RewiredActions))]
        public int tiltId = 0x132;

        public override void Update() {
            if(!isReady) { return; }
            component.SetLiftInput(inputService.GetAxis(liftId));
            component.SetTiltInput(inputService.GetAxis(tiltId));
        }
    }
}
