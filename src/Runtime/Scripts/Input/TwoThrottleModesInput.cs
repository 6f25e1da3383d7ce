namespace VehicleDynamics.Input
{
    using System;
    using Rewired;
    using UnityEngine;
    using VehiclePhysics;

    /// <summary>
    /// The throttle of a machine that has both a pedal and a hand accelerator: the engine gets whichever of the two
    /// asks for more.
    /// </summary>
    [Serializable]
    public class TwoThrottleModesInput : VehicleDynamicsProBasicInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int throttlePedalInputId = 26;

        [ActionIdProperty(typeof(RewiredActions))]
        public int handAcceleratorInputId = 278;

        public override void FixedUpdate()
        {
            float pedal = inputService.GetAxis(throttlePedalInputId);
            float handAccelerator = inputService.GetAxis(handAcceleratorInputId);
            float throttle = Mathf.Clamp01(Mathf.Max(pedal, handAccelerator));

            SetValue(InputData.Throttle, Utils.Float2ODBII(throttle, 10000.0f));
        }
    }
}
