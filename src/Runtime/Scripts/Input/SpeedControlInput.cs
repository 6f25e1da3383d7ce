namespace VehicleDynamics.Input
{
    using System;
    using Rewired;
    using TellaDor.Services;
    using UnityEngine;

    /// <summary>
    /// Drives the cruise control / speed limiter from the multifunction lever: the button preselects (limiter, then
    /// cruise control), pushing the lever forward sets the current speed (or raises it once active), pulling it back
    /// resumes the memorized speed (or lowers it), lifting it switches the device off. A long push changes the limit in
    /// big steps, and keeps changing the cruise speed while held. The pedals are passed on every physics step.
    /// </summary>
    [Serializable]
    public class SpeedControlInput : VehicleComponentInput<ISpeedControlDevice>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int leverFrontId = 214;
        [ActionIdProperty(typeof(RewiredActions))]
        public int leverBackId = 215;
        [ActionIdProperty(typeof(RewiredActions))]
        public int leverUpId = 216;
        [ActionIdProperty(typeof(RewiredActions))]
        public int leverButtonId = 217;
        [ActionIdProperty(typeof(RewiredActions))]
        public int throttleId = 26;
        [ActionIdProperty(typeof(RewiredActions))]
        public int brakeId = 0;
        [ActionIdProperty(typeof(RewiredActions))]
        public int clutchId = 27;

        /// <summary>Seconds the lever must be held for a long push.</summary>
        public float longPressTime = 0.6f;

        private SignalTime frontTime;
        private SignalTime backTime;
        private bool switchingOn;

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            frontTime = new SignalTime(longPressTime);
            backTime = new SignalTime(longPressTime);
        }

        public override void FixedUpdate()
        {
            if (component == null) return;

            component.SetOtherSystemsInput(
                Mathf.Clamp01(inputService.GetAxis(throttleId)),
                Mathf.Clamp01(inputService.GetAxis(brakeId)),
                Mathf.Clamp01(inputService.GetAxis(clutchId)),
                IsRetarderEngaged());
        }

        public override void Update()
        {
            if (component == null) return;

            if (IsButtonDown(leverButtonId)) component.Preselect();
            if (IsButtonDown(leverUpId)) component.Deactive();

            frontTime.SetSignalTime(inputService.GetButtonTimePressed(leverFrontId));
            backTime.SetSignalTime(inputService.GetButtonTimePressed(leverBackId));

            if (component.IsPreselected)
            {
                if (IsButtonDown(leverFrontId)) SetCurrentSpeed();
                else if (IsButtonDown(leverBackId)) SetMemorizedSpeed();
                switchingOn = component.IsActive;
            }
            else if (component.IsActive && !switchingOn)
            {
                UpdateActiveSpeed();
            }

            // The press that switched the device on sets its speed alone: it steps nothing, held or released.
            switchingOn &= inputService.GetButton(leverFrontId) || inputService.GetButton(leverBackId);
        }

        private void SetCurrentSpeed()
        {
            if (component.CurrentMode == SpeedControlDevice.Mode.SpeedLimiter) component.ActiveAndSetCurrentSpeedAsSpeedLimit();
            else if (component.CurrentMode == SpeedControlDevice.Mode.CruiseControl) component.ActiveAndSetCurrentSpeedAsCruiseSpeed();
        }

        private void SetMemorizedSpeed()
        {
            if (component.CurrentMode == SpeedControlDevice.Mode.SpeedLimiter) component.ActiveAndSetMemorizedSpeedAsSpeedLimit();
            else if (component.CurrentMode == SpeedControlDevice.Mode.CruiseControl) component.ActiveAndSetMemorizedSpeedAsCruiseSpeed();
        }

        private void UpdateActiveSpeed()
        {
            bool frontHeldLong = inputService.GetButtonTimePressed(leverFrontId) >= longPressTime;
            bool backHeldLong = inputService.GetButtonTimePressed(leverBackId) >= longPressTime;

            if (component.CurrentMode == SpeedControlDevice.Mode.SpeedLimiter)
            {
                if (frontTime.IsShortTimePulse) component.IncreaseSpeedLimit();
                if (frontTime.IsLongTime) component.LongIncreaseSpeedLimit();
                if (backTime.IsShortTimePulse) component.DecreaseSpeedLimit();
                if (backTime.IsLongTime) component.LongDecreaseSpeedLimit();
            }
            else if (component.CurrentMode == SpeedControlDevice.Mode.CruiseControl)
            {
                if (frontTime.IsShortTimePulse) component.IncreaseCruiseSpeed();
                if (frontHeldLong) component.ContinuousIncreaseCruiseSpeed();
                if (backTime.IsShortTimePulse) component.DecreaseCruiseSpeed();
                if (backHeldLong) component.ContinuousDecreaseCruiseSpeed();
            }
        }

        private bool IsRetarderEngaged()
        {
            VehiclePhysics.VehicleBase vehicleBase = ((Vehicle)vehicle).VehicleBase;
            return vehicleBase != null && vehicleBase.data.Get(VehiclePhysics.Channel.Input, VehiclePhysics.InputData.Retarder) > 0;
        }
    }
}
