/*
 * Builds the brake torque for the extended brakes as the largest of the brake axis, a dead-man
 * floor and a throttle-released hold, and passes the hand brake axis through.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class LFBrakeActuatorInput : VehicleComponentInput<IExtendedBrakes> {
        [ActionId(typeof(RewiredActions))]
        public int HandBrakeAxis = 29;
        [ActionId(typeof(RewiredActions))]
        public int DeadMan = 391;
        [ActionId(typeof(RewiredActions))]
        public int Throttle = 26;
        [ActionId(typeof(RewiredActions))]
        public int BrakeAxis;
        public override void Init(IVehicle v, IInputService input) {
            base.Init(v, input);
        }

        public override void Update() {
            if(!isReady) { return; }

            float brakeInput = inputService.GetAxis(BrakeAxis);
            float handbrake = inputService.GetAxis(HandBrakeAxis);
            bool inpedal = inputService.GetButton(this.DeadMan);
            float throttle = inputService.GetAxis(Throttle);
            // Holding the DeadMan button sets a floor of half brake torque.
            float inpedalVal = inpedal ? 0.5f : 0;
            // A throttle within 0.001 of zero, in either direction, applies a 0.1 hold brake.
            float blockVal = Mathf.Abs(throttle) < 0.001f ? 0.1f : 0;
            component.NormalizedHandBrakeTorque = handbrake;
            // E.g. brake 0, DeadMan not held and throttle 0 give 0.1; DeadMan held gives 0.5;
            // brake 0.8 gives 0.8 whatever the others are.
            component.NormalizedBrakeTorque = Mathf.Max(brakeInput, inpedalVal, blockVal);
            component.HandBrakeEngaged = handbrake > 0;
        }
    }
}
