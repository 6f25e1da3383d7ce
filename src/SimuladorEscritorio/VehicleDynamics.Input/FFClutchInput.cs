/*
 * Drives the clutch from the inching pedal axis, inverted: an axis of 0 gives clutch 1, an axis of
 * 1 gives 0, and 0.25 gives 0.75.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    public class FFClutchInput : VehicleComponentInput<IClutch> {
        [ActionId(typeof(RewiredActions))]
        public int InchingPedalInput = 316;
        public override void Update() {
            if (!isReady) { return; }
            component.NormalizedClutch = 1 - inputService.GetAxis(this.InchingPedalInput);            
        }

    }
}
