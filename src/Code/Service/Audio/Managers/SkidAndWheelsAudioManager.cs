/*
 * Drives the rolling, wind and skid sounds of the main vehicle from its wheel data. Each frame it
 * sends the absolute speed in km/h and, where a lean component exists, the lean input. It then
 * folds the grounded wheels' slip into one smoothed skid intensity and checks the surface under
 * the first wheel. Skid_On starts when the intensity rises to the threshold and Skid_Off plays
 * when it drops below it, with wasSkidding keeping each transition to a single frame. A surface
 * change restarts On_Surface_Wind after the skid and rolling switches are moved to the new
 * material.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Sensor;
using VehiclePhysics;
using static VehiclePhysics.Gearbox;
using Zenject;
using static VehiclePhysics.VehicleBase;
using static VehiclePhysics.VPAudio;

namespace TellaDor.Services.Audio.Managers
{
    public class SkidAndWheelsAudioManager : BaseAudioManager
    {
        /// <summary>
        /// Assigned in the inspector and compared with each wheel's ground material; a material not
        /// listed here leaves the previous switches in place.
        /// </summary>
        public PhysicMaterial _asphaltMaterial;
        public PhysicMaterial _grassMaterial;
        public PhysicMaterial _sandMaterial;
        public PhysicMaterial _gravelMaterial;
        PhysicMaterial _lastMaterial;

        [Inject] IVehicleService vehicleService;

        IWheels vehicleWheels;
        ISensorController sensorController;
        VPAudio vpAudio;
        IVehicle vehicle;
        IMotorcycleLean leanController;

        float totalSkidIntensity;
        bool wasSkidding;
        /// <summary>
        /// Skid intensity at or above this value counts as skidding; it is compared after
        /// smoothing, so short slip spikes may not reach it.
        /// </summary>
        const float SkidThreshold = 0.35f;

        PlayingAudioId skidEvent;
        PlayingAudioId roadEvent;
        PlayingAudioId offEvent;

        protected override void InitManager() {
            vehicleWheels = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IWheels>();
            vpAudio = vehicleService.MainVehicle.GetComponentInVehicle<VPAudio>();
            sensorController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();
            totalSkidIntensity = 0;
            // The surface event starts immediately so something plays before the first material
            // change is detected.
            roadEvent = PlayEvent(AudioConstants.Event.On_Surface_Wind, vehicleService.MainVehicle.Model3D);
            vehicle = vehicleService.MainVehicle.Dynamics;
            leanController = vehicle.GetInteriorComponent<IMotorcycleLean>();
        }

        protected override void FinalizeManager() {
            StopEvent(ref roadEvent);
            StopEvent(ref skidEvent);
            StopEvent(ref offEvent);
        }

        protected override void UpdateManager() {
            SetValue(AudioConstants.Parameters.Velocidad, Mathf.Abs(vehicle.VehicleRigidbody.SpeedInKilometersPerHour()));
            
            // The lean component is optional, so Tilt is sent only when it was found.
            if (ObjectUtil.IsNotNull(leanController))
            {
                SetValue(AudioConstants.Parameters.Tilt, Mathf.Abs(leanController.LeanInput));
            }
            
            CalculateSkidIntensity();
            CalculateFloor();

            if (StartedToSkid()) {
                wasSkidding = true;
                if(ObjectUtil.IsNull(skidEvent)) {
                    skidEvent = PlayEvent(AudioConstants.Event.Skid_On, vehicleService.MainVehicle.Model3D);
                } 
            }

            if (FinishedSkidding()) {
                wasSkidding = false;
                // Skid_Off is played before the looping skid is stopped; offEvent is overwritten
                // each time and kept only so FinalizeManager can stop the latest one.
                offEvent = PlayEvent(AudioConstants.Event.Skid_Off, vehicleService.MainVehicle.Model3D);
                if (ObjectUtil.IsNotNull(skidEvent)) {
                    StopEvent(skidEvent, true);
                    skidEvent = null;
                }
            }
        }

        bool StartedToSkid()
        {
            return !wasSkidding && IsSkidding();
        }

        bool FinishedSkidding()
        {
            return wasSkidding && !IsSkidding();
        }

        bool IsSkidding()
        {
            return totalSkidIntensity >= SkidThreshold;
        }

        void CalculateSkidIntensity()
        {
            float totalSkidIntensityTemp = 0;
            foreach (var wheelState in vehicleWheels.WheelStates())
            {
                if (wheelState.grounded)
                {
                    // Each grounded wheel adds a value from 0 to 1, since InverseLerp clamps: slip
                    // times load at or below skidMinSlip gives 0, and at or above skidMaxSlip
                    // gives 1. Airborne wheels add nothing, so the raw sum ranges from zero to the
                    // wheel count.
                    totalSkidIntensityTemp += Mathf.InverseLerp(vpAudio.wheels.skidMinSlip, vpAudio.wheels.skidMaxSlip, wheelState.combinedTireSlip * wheelState.normalizedLoad);
                }
            }

            // Moves the stored intensity toward the new target by skidRatioChangeRate times frame
            // time rather than jumping to it. For example, with a stored 0, a target of 1.0 and a
            // factor of 0.1, the value becomes 0.1 this frame. Lerp clamps the factor, so a factor
            // of 1 or more snaps to the target.
            totalSkidIntensity = Mathf.Lerp(totalSkidIntensity, totalSkidIntensityTemp * vpAudio.wheels.skidIntensity, vpAudio.wheels.skidRatioChangeRate * Time.deltaTime);
        }

        void CalculateFloor()
        {
            // Only the wheel at index 0 decides the surface; nothing changes while it is airborne
            // or still on the material last seen.
            WheelState fLWheel = (WheelState)vehicleWheels.WheelStates()[0];
            if (!fLWheel.grounded || _lastMaterial == fLWheel.groundMaterial.physicMaterial) return;

            // The surface event is stopped here and started again below, so the new switch values
            // are applied to a fresh instance.
            if (ObjectUtil.IsNotNull(roadEvent)) {
                StopEvent(roadEvent, true);
                roadEvent = null;
            }
          
            if (fLWheel.groundMaterial.physicMaterial == _asphaltMaterial) {
                SetSwitch(AudioConstants.Switch.Skid_Skid_Asfalto, vehicleService.MainVehicle.Model3D);
                SetSwitch(AudioConstants.Switch.Rodadura_Rodadura_Asfalto, vehicleService.MainVehicle.Model3D);
            }
            else if (fLWheel.groundMaterial.physicMaterial == _grassMaterial) {
                SetSwitch(AudioConstants.Switch.Skid_Skid_Hierba, vehicleService.MainVehicle.Model3D);
                SetSwitch(AudioConstants.Switch.Rodadura_Rodadura_Hierba, vehicleService.MainVehicle.Model3D);
            }
            else if (fLWheel.groundMaterial.physicMaterial == _sandMaterial || fLWheel.groundMaterial.physicMaterial == _gravelMaterial) {
                SetSwitch(AudioConstants.Switch.Skid_Skid_Tierra, vehicleService.MainVehicle.Model3D);
                SetSwitch(AudioConstants.Switch.Rodadura_Rodadura_Tierra, vehicleService.MainVehicle.Model3D);
            }

            if(ObjectUtil.IsNull(roadEvent))
            {
                roadEvent = PlayEvent(AudioConstants.Event.On_Surface_Wind, vehicleService.MainVehicle.Model3D);
            }

            _lastMaterial = fLWheel.groundMaterial.physicMaterial;
        }
    }
}
