using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The driving aids of a VPP vehicle. ABS, ASR and ESP are on when the vehicle has them (enabled) and the driver has
    /// not switched them off (active). ASR engages while the throttle makes a grounded wheel spin, ESP while a grounded
    /// wheel slides sideways; both are read from the wheel states' slip (VPP's: x sideways, y longitudinal). The
    /// differential lock locks the VPP differential.
    /// </summary>
    public class AidsController : IAids, IVehiclePhysicsReliant
    {
        const float SpinSlip = 0.2f;
        const float SideSlip = 0.3f;
        const float MinSpeed = 1f;

        protected VPVehicleController vehicle;

        private bool absEnabled, asrEnabled, espEnabled;
        private bool absActive, asrActive, espActive;
        private bool differentialLockActive;
        private Differential.Type openDifferentialType = Differential.Type.Open;

        public bool IsAbsActive => absEnabled && absActive;

        public bool IsAsrActive => asrEnabled && asrActive && !SuspendsAsrAndEsp();

        public bool IsEspActive => espEnabled && espActive && !SuspendsAsrAndEsp();

        public bool IsDifferentialLockActive => differentialLockActive;

        public bool IsAsrEngaged => IsAsrActive && IsThrottling() && AnyGroundedWheel(ws => Mathf.Abs(ws.tireSlip.y) > SpinSlip);

        public bool IsEspEngaged => IsEspActive && IsMoving() && AnyGroundedWheel(ws => Mathf.Abs(ws.tireSlip.x) > SideSlip);

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicle = vehicleBase as VPVehicleController;
            if (vehicle != null && vehicle.differential.type != Differential.Type.Locked)
                openDifferentialType = vehicle.differential.type;
            differentialLockActive = false;
        }

        public void SetAbsEnabled(bool enabled) { absEnabled = enabled; }

        public void SetAsrEnabled(bool enabled) { asrEnabled = enabled; }

        public void SetEspEnabled(bool enabled) { espEnabled = enabled; }

        public void SetAbsActive(bool active) { absActive = active; }

        public void SetAsrActive(bool active) { asrActive = active; }

        public void SetEspActive(bool active) { espActive = active; }

        public void SetDifferentialLockActive(bool active)
        {
            if (active && !CanLockDifferential()) return;
            differentialLockActive = active;
            if (vehicle != null)
                vehicle.differential.type = active ? Differential.Type.Locked : openDifferentialType;
        }

        /// <summary>Whether the differential may be locked now.</summary>
        protected virtual bool CanLockDifferential()
        {
            return true;
        }

        /// <summary>Whether ASR and ESP stand down now (whatever the driver chose).</summary>
        protected virtual bool SuspendsAsrAndEsp()
        {
            return false;
        }

        protected float SpeedInKmPerHour()
        {
            return vehicle != null ? Mathf.Abs(Utils.SpeedInMeterPerSecond(vehicle)) * 3.6f : 0f;
        }

        private bool IsThrottling()
        {
            return vehicle != null && vehicle.data.Get(Channel.Input, InputData.Throttle) > 0;
        }

        private bool IsMoving()
        {
            return SpeedInKmPerHour() > MinSpeed * 3.6f;
        }

        private bool AnyGroundedWheel(System.Predicate<VehicleBase.WheelState> condition)
        {
            if (vehicle == null) return false;
            foreach (VehicleBase.WheelState ws in vehicle.wheelState)
                if (ws.grounded && condition(ws)) return true;
            return false;
        }
    }
}
