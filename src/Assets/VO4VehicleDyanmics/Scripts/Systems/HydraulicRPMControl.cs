/*
 * Sets the fast-idle RPM of a hydraulic tracked vehicle from the selected power mode, a breakdown
 * flag and an automatic idling state, and writes the accelerator onto the vehicle data bus. Every
 * state change goes through OnModeChanged, which picks the RPM with idling first, then breakdown,
 * then the mode. UpdateIdlingMode adds up frame time, so it needs a call every frame to drop the
 * engine to idle after more than 3 seconds of low delivered energy while idling is requested.
 * SetVehiclePhysics must run first, since it casts the base and fetches the EnergyProvider.
 */
using EdyCommonTools;
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class HydraulicRPMControl : IHydraulicRPMControl, IVehiclePhysicsReliant, IInternalObjectReliant
    {
        public enum Mode {ECO, POWER, HIGH_POWER};
        /// <summary>
        /// POWER is the starting mode, but its RPM is not applied until OnModeChanged first runs.
        /// </summary>
        private Mode currentMode = Mode.POWER;

        private bool breakdown = false;
        private float timeToIdling = 0f;

        private VPHydraulicTrackedVehicleController VPvehicle;
        private EnergyProvider energyProvider;
        public bool IsIdling { get; private set; }

        public void SetMode(Mode newMode)
        {
           // While the engine is not working, a mode change is dropped and currentMode keeps its
           // old value.
           if( Utils.IsEngineWorking(VPvehicle))
            {
                Mode oldMode = currentMode;
                this.currentMode = newMode;

                if(oldMode != currentMode)
                {
                    OnModeChanged();
                }
            }
        }

        public void SetAccelerator(float value)
        {
            // Written to channel 1 with a scale factor of 10000.
            VPvehicle.data.Set(0, 1, Utils.Float2ODBII(value, 10000f));
        }

        /// <summary>
        /// Always reapplies the RPM, even when the flag has not changed.
        /// </summary>
        public void SetBreakdownBehaviour(bool enable)
        {
            this.breakdown = enable;
            OnModeChanged();
        }

        public void UpdateIdlingMode(bool IdlingMode)
        {
            // Low energy means a delivered energy of 0.1 or less; the non-short-circuit & on two
            // bools gives the same result as && here.
            if (energyProvider.sensorDeliveredEnergy <= 0.1f & IdlingMode)
            {
                // Unscaled time is used, so the 3 s delay still passes when Time.timeScale is
                // changed or set to 0.
                timeToIdling += Time.unscaledDeltaTime;
            }
            else
            {
                // Any frame that breaks the condition resets the timer and leaves idling at once.
                timeToIdling = 0f;
                if (this.IsIdling)
                {
                    IsIdling = false;
                    OnModeChanged();
                }
            }

            // At 60 fps the timer passes 3 s on about the 181st frame that meets the condition.
            // IsIdling then stays true until the condition breaks.
            if(timeToIdling > 3f && !this.IsIdling)
            {
                IsIdling = true;
                OnModeChanged();
            }
 
        }

        // ********** PRIVATE METHODS ************** //

        private void OnModeChanged()
        {
            // Idling at 1400 overrides breakdown at 1600, which overrides the mode: ECO 1600,
            // POWER 1800, HIGH_POWER 1950.
            if (IsIdling)
                VPvehicle.fastIdleRpm = 1400f;
            else if (breakdown)
                VPvehicle.fastIdleRpm = 1600f;
            else
            {
                switch (currentMode)
                {

                    case Mode.ECO:
                        VPvehicle.fastIdleRpm = 1600f;
                        break;

                    case Mode.POWER:
                        VPvehicle.fastIdleRpm = 1800f;
                        break;

                    case Mode.HIGH_POWER:
                        VPvehicle.fastIdleRpm = 1950f;
                        break;
                }
            }
        }


        /******** IVehiclePhysicsReliant implementation ********/
        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            VPvehicle = (VPHydraulicTrackedVehicleController)vehiclebase;
            GetInternalObject();
        }

        public void GetInternalObject()
        {
            // Reads VPvehicle, so if called on its own it must come after the cast in
            // SetVehiclePhysics.
            this.energyProvider = VPvehicle.GetInternalObject(typeof(EnergyProvider)) as EnergyProvider;
        }
    }
}
