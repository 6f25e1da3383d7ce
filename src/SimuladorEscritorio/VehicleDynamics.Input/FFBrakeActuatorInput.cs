/*
 * Reads the brake, hand brake and inching pedal axes each frame and writes them to the vehicle's
 * extended brakes component, so the inching pedal also acts as a brake.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class FFBrakeActuatorInput : VehicleComponentInput<IExtendedBrakes> {
        [ActionId(typeof(RewiredActions))]
        public int HandBrakeAxis = 29;
        [ActionId(typeof(RewiredActions))]
        public int InchingPedalInput = 316;
        [ActionId(typeof(RewiredActions))]
        public int BrakeAxis;
        public override void Init(IVehicle v, IInputService input) {
            base.Init(v, input);
        }

        public override void Update() {
            if(!isReady) { return; }

            float brakeInput = inputService.GetAxis(BrakeAxis);
            float handbrake = inputService.GetAxis(HandBrakeAxis);
            var inchingPedal = inputService.GetAxis( this.InchingPedalInput);
            component.NormalizedHandBrakeTorque = handbrake;
            // Whichever of the brake pedal and the inching pedal reads higher sets the torque;
            // e.g. brake 0.2 and inching 0.7 give 0.7.
            component.NormalizedBrakeTorque = Mathf.Max(brakeInput, inchingPedal);
            // Any positive hand brake reading, however small, counts as engaged.
            component.HandBrakeEngaged = handbrake > 0;
        }
    }
}
