/*
 * Copies the wheel axis to the steering component's normalized steer each frame, negated when
 * ReverseSignal is set, e.g. 0.4 becomes −0.4.
 */
using System;
using UnityEngine;
using Zenject;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class SteerComponentInput : VehicleComponentInput<ISteer> {
        [ActionId(typeof(RewiredActions))]
        public int WheelAxis = 0x1C;

        public bool ReverseSignal;

        public override void Update() {
            if(!isReady) { return; }
            float wheel = inputService.GetAxis(WheelAxis);
            component.NormalizedSteer = ReverseSignal ? -wheel : wheel;
        }
    }
}
