namespace VehicleDynamics.Input
{
    using System;
    using Rewired;
    using UnityEngine;
    using VehiclePhysics;

    /// <summary>
    /// The brakes of a trailer: they follow the brake pedal of the tractor, or the trailer brake lever when it asks
    /// for more; the hand brake as in <see cref="BrakesInput"/>.
    /// </summary>
    [Serializable]
    public class TrailerBrakesInput : BrakesInput
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int trailerBrakeAxis = 119;

        protected override void SetBrake()
        {
            float brake = Mathf.Max(inputService.GetAxis(brakeAxis), inputService.GetAxis(trailerBrakeAxis));
            SetValue(InputData.Brake, Utils.Float2ODBII(brake, 10000.0f));
        }
    }
}
