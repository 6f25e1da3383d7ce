/*
 * Applies forward and reverse speed limits to a diesel-electric vehicle each time Update runs. The
 * forward limit value is 5 km/h with speed control enabled and 10 km/h otherwise. The dumper's
 * FloatingDump flag decides whether that forward limit is enforced and whether reversing is
 * allowed.
 */
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class SafetySpeedLimiter : ISafetySpeedLimiter, IVehiclePhysicsReliant
    {
        private float maxSpeedWhenSpeedControlEnabled = 5f;

        private float maxSpeedWhenSpeedControlDisabled = 10f;

        private float reverseSpeed;
        private bool isSpeedControlEnabled;

        private VPDieselElectricController VPvehicle;

        private IDumper dumper;

        /// <summary>
        /// The dumper is read on every Update, so it must not be null.
        /// </summary>
        public SafetySpeedLimiter(IDumper _dumper)
        {
            dumper = _dumper;
        }

        public void Update()
        {
            if(IsSpeedControlEnabled)
            {
                VPvehicle.forwardSpeedLimitKph = maxSpeedWhenSpeedControlEnabled;
            }
            else
            {
                VPvehicle.forwardSpeedLimitKph = maxSpeedWhenSpeedControlDisabled;
            }

            // Without floating dump, the forward limit is enforced and reverse is limited to 0
            // km/h. With it, the forward limit is switched off and reverse gets back the limit
            // captured in SetVehiclePhysics.
            if (!dumper.FloatingDump)
            {
                VPvehicle.forwardSpeedLimit = true;
                VPvehicle.reverseSpeedLimitKph = 0;
            }
            else
            {
                VPvehicle.forwardSpeedLimit = false;
                VPvehicle.reverseSpeedLimitKph = reverseSpeed;
            }
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            VPvehicle = (VPDieselElectricController)vehiclebase;
            VPvehicle.forwardSpeedLimitKph = maxSpeedWhenSpeedControlEnabled;
            // Captured once, before Update starts overwriting the controller's value, so floating
            // dump restores the reverse limit the vehicle had at this moment.
            reverseSpeed = VPvehicle.reverseSpeedLimitKph;
          
        }

        public float GetSpeedLimitWhenSpeedControlEnabled
        {
            get
            {
                return maxSpeedWhenSpeedControlEnabled;
            }
        }

        public float GetSpeedLimitWhenSpeedControlDisabled
        {
            get
            {
                return maxSpeedWhenSpeedControlDisabled;
            }
        }

        public bool IsSpeedControlEnabled { get => isSpeedControlEnabled; set => isSpeedControlEnabled = value; }
    }
}
