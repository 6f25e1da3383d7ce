/*
 * Drives the clutch from the DeadManInput action read as an axis, inverted, so an axis of 0 gives
 * clutch 1 and 1 gives 0.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;


namespace VehicleDynamics.Input {
    public class FLClutchInput : VehicleComponentInput<IClutch> {
        [ActionId(typeof(RewiredActions))]
        public int DeadManInput = 391;
        public override void Update() {
            if (!isReady) { return; }
            component.NormalizedClutch = 1 - inputService.GetAxis(DeadManInput);
        }
    }
}
