/*
 * Exposes a VehicleDynamics.SpeedControlDevice found on this GameObject or its children through
 * the ISpeedControlDevice interface. The inner device is located and given the vehicle during
 * InjectDependencies; from then on every property, event and command is forwarded to it unchanged.
 * Nothing here may be used before that pass has run.
 */
using System;
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
    public class SpeedControlDevice : BaseVehicleComponent, ISpeedControlDevice
    {
        /// <summary>
        /// Fully qualified because this class shares the name; a bare SpeedControlDevice here would
        /// refer to this wrapper.
        /// </summary>
        private VehicleDynamics.SpeedControlDevice speedControl;

        public override void InjectDependencies(IContainer container)
        {
            // VehicleBase is already available at this point because the container runs every
            // Init, including VPPGetter's lookup, before any InjectDependencies. A device of the
            // inner type must exist in the hierarchy, or the next line has nothing to call.
            speedControl = GetComponentInChildren<VehicleDynamics.SpeedControlDevice>();
            speedControl.SetVehiclePhysics(container.GetVehicleComponent<VehicleBase>());
        }

        public VehicleDynamics.SpeedControlDevice.Mode CurrentMode => speedControl.CurrentMode;
        public VehicleDynamics.SpeedControlDevice.Status CurrentStatus => speedControl.CurrentStatus;
        public bool IsPreselected => speedControl.IsPreselected;
        public bool IsActive => speedControl.IsActive;
        public bool IsCruiseControlEnabled => speedControl.IsCruiseControlEnabled;
        public bool IsSpeedLimiterEnabled => speedControl.IsSpeedLimiterEnabled;
        public float TargetSpeedInKmH => speedControl.TargetSpeedInKmH;
        public float SpeedLimit => speedControl.SpeedLimit;
        public float CruiseSpeed => speedControl.CruiseSpeed;
        public bool IsTriyingMoveFasterThanSpeedLimit => speedControl.IsTriyingMoveFasterThanSpeedLimit;

        /// <summary>
        /// Handlers are attached directly to the inner device and raised by it; subscribing before
        /// injection fails because speedControl is still null then.
        /// </summary>
        public event Action OnModeChanged
        {
            add => speedControl.OnModeChanged += value;
            remove => speedControl.OnModeChanged -= value;
        }

        public event Action OnStatusChanged
        {
            add => speedControl.OnStatusChanged += value;
            remove => speedControl.OnStatusChanged -= value;
        }

        public event Action OnTryingMoveFasterThanSpeedLimit
        {
            add => speedControl.OnTryingMoveFasterThanSpeedLimit += value;
            remove => speedControl.OnTryingMoveFasterThanSpeedLimit -= value;
        }

        /// <summary>
        /// Forwards the pedal and retarder inputs unchanged; no clamping or conversion happens
        /// here.
        /// </summary>
        public void SetOtherSystemsInput(float throttlePedal, float brakePedal, float clutchPedal, bool retarderLever)
        {
            speedControl.SetOtherSystemsInput(throttlePedal, brakePedal, clutchPedal, retarderLever);
        }

        public void SetCruiseControlEnabled(bool enabled)
        {
            speedControl.SetCruiseControlEnabled(enabled);
        }

        public void SetSpeedLimiterEnabled(bool enabled)
        {
            speedControl.SetSpeedLimiterEnabled(enabled);
        }

        public void Preselect()
        {
            speedControl.Preselect();
        }

        /// <summary>
        /// This and the other activation and speed-adjust methods only forward, so any range or
        /// state checks belong to the inner device.
        /// </summary>
        public void ActiveAndSetMemorizedSpeedAsSpeedLimit()
        {
            speedControl.ActiveAndSetMemorizedSpeedAsSpeedLimit();
        }

        public void ActiveAndSetCurrentSpeedAsSpeedLimit()
        {
            speedControl.ActiveAndSetCurrentSpeedAsSpeedLimit();
        }

        public void ActiveAndSetMemorizedSpeedAsCruiseSpeed()
        {
            speedControl.ActiveAndSetMemorizedSpeedAsCruiseSpeed();
        }

        public void ActiveAndSetCurrentSpeedAsCruiseSpeed()
        {
            speedControl.ActiveAndSetCurrentSpeedAsCruiseSpeed();
        }

        public void Deactive()
        {
            speedControl.Deactive();
        }

        public void IncreaseSpeedLimit()
        {
            speedControl.IncreaseSpeedLimit();
        }

        public void LongIncreaseSpeedLimit()
        {
            speedControl.LongIncreaseSpeedLimit();
        }

        public void DecreaseSpeedLimit()
        {
            speedControl.DecreaseSpeedLimit();
        }

        public void LongDecreaseSpeedLimit()
        {
            speedControl.LongDecreaseSpeedLimit();
        }

        public void IncreaseCruiseSpeed()
        {
            speedControl.IncreaseCruiseSpeed();
        }

        public void ContinuousIncreaseCruiseSpeed()
        {
            speedControl.ContinuousIncreaseCruiseSpeed();
        }

        public void DecreaseCruiseSpeed()
        {
            speedControl.DecreaseCruiseSpeed();
        }

        public void ContinuousDecreaseCruiseSpeed()
        {
            speedControl.ContinuousDecreaseCruiseSpeed();
        }
    }
}
