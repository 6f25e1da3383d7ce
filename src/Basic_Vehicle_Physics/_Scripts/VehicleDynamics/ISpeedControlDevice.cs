using System;

namespace VehicleDynamics
{
    /// <summary>
    /// Cruise control and speed limiter of a vehicle. A mode is first preselected, then activated with a speed (the
    /// memorized one or the current one); the driver's pedals and the retarder lever can disengage it.
    /// </summary>
    public interface ISpeedControlDevice
    {
        SpeedControlDevice.Mode CurrentMode { get; }
        SpeedControlDevice.Status CurrentStatus { get; }
        bool IsPreselected { get; }
        bool IsActive { get; }
        /// <summary>Whether the vehicle has a cruise control.</summary>
        bool IsCruiseControlEnabled { get; }
        /// <summary>Whether the vehicle has a speed limiter.</summary>
        bool IsSpeedLimiterEnabled { get; }
        /// <summary>Speed of the current mode: the speed limit or the cruise speed.</summary>
        float TargetSpeedInKmH { get; }
        float SpeedLimit { get; }
        float CruiseSpeed { get; }
        /// <summary>The driver presses the throttle while the limiter holds the vehicle at the limit.</summary>
        bool IsTriyingMoveFasterThanSpeedLimit { get; }

        event Action OnModeChanged;
        event Action OnStatusChanged;
        event Action OnTryingMoveFasterThanSpeedLimit;

        /// <summary>Pedals (0..1) and retarder lever of the driver, which the device obeys or is disengaged by.</summary>
        void SetOtherSystemsInput(float throttlePedal, float brakePedal, float clutchPedal, bool retarderLever);
        void SetCruiseControlEnabled(bool enabled);
        void SetSpeedLimiterEnabled(bool enabled);
        void Preselect();
        void ActiveAndSetMemorizedSpeedAsSpeedLimit();
        void ActiveAndSetCurrentSpeedAsSpeedLimit();
        void ActiveAndSetMemorizedSpeedAsCruiseSpeed();
        void ActiveAndSetCurrentSpeedAsCruiseSpeed();
        void Deactive();
        void IncreaseSpeedLimit();
        void LongIncreaseSpeedLimit();
        void DecreaseSpeedLimit();
        void LongDecreaseSpeedLimit();
        void IncreaseCruiseSpeed();
        void ContinuousIncreaseCruiseSpeed();
        void DecreaseCruiseSpeed();
        void ContinuousDecreaseCruiseSpeed();
    }
}
