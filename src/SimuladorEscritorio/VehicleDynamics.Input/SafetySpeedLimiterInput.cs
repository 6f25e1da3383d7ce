/*
 * Keeps the speed limiter enabled except while the disable button is held, writing the flag every
 * frame.
 */
using System;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class SafetySpeedLimiterInput : VehicleComponentInput<ISafetySpeedLimiter> {
        [ActionId(typeof(RewiredActions))]
        public int disableSpeedLimiterId = 399;

        public override void Update() {
            component.IsSpeedControlEnabled = !inputService.GetButton(disableSpeedLimiterId);
        }
    }
}
