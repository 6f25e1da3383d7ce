namespace VehicleDynamics.Input
{
    using System;
    using Rewired;
    using TellaDor.Services;
    using UnityEngine;
    using VehiclePhysics;

    /// <summary>
    /// Turns the steering wheel axis into the steering input of the vehicle (-1 full left .. 1 full right), with an
    /// optional dead zone around the centre and a sensitivity curve (exponent) for gamepads.
    /// </summary>
    [Serializable]
    public class SteeringWheelInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int steeringWheelId = 28;

        [Range(0f, 0.5f)]
        public float deadZone = 0f;

        /// <summary>1 = linear; greater values make the centre softer.</summary>
        [Range(1f, 3f)]
        public float sensitivityExponent = 1f;

        private VehicleBase vehicleBase;

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            vehicleBase = ((Vehicle)v).VehicleBase;
        }

        public override void FixedUpdate()
        {
            float steer = Mathf.Clamp(inputService.GetAxis(steeringWheelId), -1f, 1f);
            SetValue(InputData.Steering, Utils.Float2ODBII(Shape(steer), 10000f));
        }

        private float Shape(float steer)
        {
            float magnitude = Mathf.Abs(steer);
            if (magnitude <= deadZone) return 0f;

            magnitude = (magnitude - deadZone) / (1f - deadZone);
            return Mathf.Sign(steer) * Mathf.Pow(magnitude, sensitivityExponent);
        }

        protected override void SetValue(int idValue, int value)
        {
            vehicleBase.data.Set(Channel.Input, idValue, value);
        }
    }
}
