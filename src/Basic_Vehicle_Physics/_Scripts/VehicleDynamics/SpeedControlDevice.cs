using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// Cruise control and speed limiter. The limiter caps the speed through the VPP speed control and cuts the throttle
    /// above the limit; the cruise control opens the throttle to hold its speed (the driver may press more) and is
    /// disengaged by the brake, the clutch or the retarder lever. Both switch off when the engine stops.
    /// </summary>
    public class SpeedControlDevice : MonoBehaviour, ISpeedControlDevice, IVehiclePhysicsReliant
    {
        public enum Mode
        {
            None,
            SpeedLimiter,
            CruiseControl
        }

        public enum Status
        {
            Deactive,
            Preselected,
            Active
        }

        const float PedalThreshold = 0.1f;
        const float FullThrottle = 0.9f;

        public float minSpeedInKmH = 30f;
        public float maxSpeedInKmH = 130f;
        public float shortStepInKmH = 1f;
        public float longStepInKmH = 10f;
        /// <summary>Change of the cruise speed per second while its button is held.</summary>
        public float continuousStepInKmHPerSecond = 5f;
        /// <summary>Throttle per km/h below the cruise speed.</summary>
        public float cruiseThrottleGain = 0.1f;
        /// <summary>Throttle added per second per km/h below the cruise speed, which takes up the throttle the road asks for.</summary>
        public float cruiseThrottleIntegralGain = 0.05f;

        private VPVehicleController vehicleController;
        private float throttlePedal;
        private bool isCruiseControlEnabled;
        private bool isSpeedLimiterEnabled;
        private float speedLimit;
        private float cruiseSpeed;
        private float cruiseThrottleHeld;
        private bool isTryingMoveFaster;

        public Mode CurrentMode { get; private set; }
        public Status CurrentStatus { get; private set; }
        public bool IsPreselected => CurrentStatus == Status.Preselected;
        public bool IsActive => CurrentStatus == Status.Active;
        public bool IsCruiseControlEnabled => isCruiseControlEnabled;
        public bool IsSpeedLimiterEnabled => isSpeedLimiterEnabled;
        public float TargetSpeedInKmH => CurrentMode == Mode.CruiseControl ? cruiseSpeed : CurrentMode == Mode.SpeedLimiter ? speedLimit : 0f;
        public float SpeedLimit => speedLimit;
        public float CruiseSpeed => cruiseSpeed;
        public bool IsTriyingMoveFasterThanSpeedLimit => isTryingMoveFaster;

        public event Action OnModeChanged;
        public event Action OnStatusChanged;
        public event Action OnTryingMoveFasterThanSpeedLimit;

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicleController = vehicleBase as VPVehicleController;
            speedLimit = minSpeedInKmH;
            cruiseSpeed = minSpeedInKmH;
            CurrentMode = Mode.None;
            CurrentStatus = Status.Deactive;
            isTryingMoveFaster = false;
        }

        public void SetCruiseControlEnabled(bool enabled)
        {
            isCruiseControlEnabled = enabled;
            if (!enabled && CurrentMode == Mode.CruiseControl) SetState(Mode.None, Status.Deactive);
        }

        public void SetSpeedLimiterEnabled(bool enabled)
        {
            isSpeedLimiterEnabled = enabled;
            if (!enabled && CurrentMode == Mode.SpeedLimiter) SetState(Mode.None, Status.Deactive);
        }

        public void SetOtherSystemsInput(float throttlePedal, float brakePedal, float clutchPedal, bool retarderLever)
        {
            this.throttlePedal = throttlePedal;

            if (CurrentMode == Mode.CruiseControl && IsActive
                && (brakePedal > PedalThreshold || clutchPedal > PedalThreshold || retarderLever))
            {
                SetState(Mode.CruiseControl, Status.Preselected);
            }

            bool tryingMoveFaster = CurrentMode == Mode.SpeedLimiter && IsActive
                && throttlePedal > FullThrottle && SpeedInKmH() >= speedLimit - shortStepInKmH;
            if (tryingMoveFaster != isTryingMoveFaster)
            {
                isTryingMoveFaster = tryingMoveFaster;
                if (tryingMoveFaster) OnTryingMoveFasterThanSpeedLimit?.Invoke();
            }

            // The cruise throttle, set here after the pedal's throttle of the same physics step, which would overwrite it.
            if (CurrentMode == Mode.CruiseControl && IsActive)
            {
                float below = cruiseSpeed - SpeedInKmH();
                cruiseThrottleHeld = Mathf.Clamp01(cruiseThrottleHeld + below * cruiseThrottleIntegralGain * Time.fixedDeltaTime);
                float cruiseThrottle = Mathf.Clamp01(below * cruiseThrottleGain + cruiseThrottleHeld);
                SetThrottle(Mathf.Max(throttlePedal, cruiseThrottle));
            }
        }

        /// <summary>Preselects the speed limiter, or the cruise control if the limiter is already preselected.</summary>
        public void Preselect()
        {
            if (!IsEngineWorking()) return;

            bool limiterNext = isSpeedLimiterEnabled && !(IsPreselected && CurrentMode == Mode.SpeedLimiter && isCruiseControlEnabled);
            if (limiterNext) SetState(Mode.SpeedLimiter, Status.Preselected);
            else if (isCruiseControlEnabled) SetState(Mode.CruiseControl, Status.Preselected);
        }

        public void ActiveAndSetMemorizedSpeedAsSpeedLimit()
        {
            ActivateSpeedLimiter(speedLimit);
        }

        public void ActiveAndSetCurrentSpeedAsSpeedLimit()
        {
            ActivateSpeedLimiter(Mathf.Round(SpeedInKmH()));
        }

        public void ActiveAndSetMemorizedSpeedAsCruiseSpeed()
        {
            ActivateCruiseControl(cruiseSpeed);
        }

        public void ActiveAndSetCurrentSpeedAsCruiseSpeed()
        {
            ActivateCruiseControl(Mathf.Round(SpeedInKmH()));
        }

        public void Deactive()
        {
            SetState(CurrentMode, Status.Deactive);
        }

        public void IncreaseSpeedLimit() { speedLimit = ClampSpeed(speedLimit + shortStepInKmH); OnTargetChanged(); }

        public void LongIncreaseSpeedLimit() { speedLimit = ClampSpeed(NextStep(speedLimit, longStepInKmH)); OnTargetChanged(); }

        public void DecreaseSpeedLimit() { speedLimit = ClampSpeed(speedLimit - shortStepInKmH); OnTargetChanged(); }

        public void LongDecreaseSpeedLimit() { speedLimit = ClampSpeed(NextStep(speedLimit, -longStepInKmH)); OnTargetChanged(); }

        public void IncreaseCruiseSpeed() { cruiseSpeed = ClampSpeed(cruiseSpeed + shortStepInKmH); OnTargetChanged(); }

        public void ContinuousIncreaseCruiseSpeed() { cruiseSpeed = ClampSpeed(cruiseSpeed + continuousStepInKmHPerSecond * Time.deltaTime); OnTargetChanged(); }

        public void DecreaseCruiseSpeed() { cruiseSpeed = ClampSpeed(cruiseSpeed - shortStepInKmH); OnTargetChanged(); }

        public void ContinuousDecreaseCruiseSpeed() { cruiseSpeed = ClampSpeed(cruiseSpeed - continuousStepInKmHPerSecond * Time.deltaTime); OnTargetChanged(); }

        private void FixedUpdate()
        {
            if (vehicleController == null) return;

            if (CurrentStatus != Status.Deactive && !IsEngineWorking())
            {
                SetState(CurrentMode, Status.Deactive);
                return;
            }
            if (!IsActive) return;

            if (CurrentMode == Mode.SpeedLimiter && SpeedInKmH() >= speedLimit)
            {
                SetThrottle(0f);
            }
        }

        private void ActivateSpeedLimiter(float speed)
        {
            if (!isSpeedLimiterEnabled || !IsEngineWorking()) return;
            speedLimit = ClampSpeed(speed);
            SetState(Mode.SpeedLimiter, Status.Active);
        }

        private void ActivateCruiseControl(float speed)
        {
            if (!isCruiseControlEnabled || !IsEngineWorking()) return;
            cruiseSpeed = ClampSpeed(speed);
            cruiseThrottleHeld = 0f;
            SetState(Mode.CruiseControl, Status.Active);
        }

        private void SetState(Mode mode, Status status)
        {
            bool modeChanged = mode != CurrentMode;
            bool statusChanged = status != CurrentStatus;
            CurrentMode = mode;
            CurrentStatus = status;
            ApplySpeedLimiter();

            if (modeChanged) OnModeChanged?.Invoke();
            if (statusChanged) OnStatusChanged?.Invoke();
        }

        private void OnTargetChanged()
        {
            ApplySpeedLimiter();
            if (IsActive) OnStatusChanged?.Invoke();
        }

        private void ApplySpeedLimiter()
        {
            if (vehicleController == null) return;
            bool limiting = CurrentMode == Mode.SpeedLimiter && IsActive;
            vehicleController.speedControl.speedLimiter = limiting;
            if (limiting) vehicleController.speedControl.speedLimit = speedLimit / 3.6f;
        }

        private void SetThrottle(float throttle)
        {
            vehicleController.data.Set(Channel.Input, InputData.Throttle, Utils.Float2ODBII(throttle, 10000f));
        }

        private float SpeedInKmH()
        {
            return vehicleController != null ? Mathf.Abs(Utils.SpeedInMeterPerSecond(vehicleController)) * 3.6f : 0f;
        }

        private bool IsEngineWorking()
        {
            return vehicleController != null && Utils.IsEngineWorking(vehicleController);
        }

        private float ClampSpeed(float speed)
        {
            return Mathf.Clamp(speed, minSpeedInKmH, maxSpeedInKmH);
        }

        private static float NextStep(float speed, float step)
        {
            float next = step > 0 ? Mathf.Floor(speed / step) * step + step : Mathf.Ceil(speed / -step) * -step + step;
            return next;
        }
    }
}
