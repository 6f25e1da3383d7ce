/*
 * Chooses surface and skid sounds for the pickup from wheel physics. Each update feeds a velocity
 * parameter and smooths a skid intensity over all grounded wheels. It re-evaluates the surface
 * under the first wheel only when that wheel's physic material changes. Skid start and end are the
 * moments the intensity crosses 0.15. The skid loop starts only on asphalt, while the off event
 * plays at every skid end. Rock and wading loops run on their materials at 3 km/h or more; below 3
 * km/h they stop and the remembered material is cleared.
 */
using Obi;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class PickupTerrainsAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;
        
        /// <summary>
        /// Material last handled by CalculateFloor. Null forces the next grounded reading to be
        /// processed.
        /// </summary>
        private PhysicMaterial _lastMaterial;

        /// <summary>
        /// A smoothed intensity at or above this value counts as skidding.
        /// </summary>
        private const float SkidThreshold = 0.15f;
        
        private IWheels vehicleWheels;
        private VPAudio vpAudio;
        private IVehicle vehicle;
        
        private float totalSkidIntensity = 0;
        private bool wasSkidding;
        private PlayingAudioId skidEvent;
        private PlayingAudioId offEvent;
        private PlayingAudioId rocksEvent;
        private PlayingAudioId wadingEvent;
        private PlayingAudioId rollEvent;
        
        /// <summary>
        /// Surface materials assigned in the inspector. They are compared by reference with the
        /// first wheel's ground material.
        /// </summary>
        public PhysicMaterial _asphaltMaterial;
        public PhysicMaterial _grassMaterial;
        public PhysicMaterial _sandMaterial;
        public PhysicMaterial _gravelMaterial;
        public PhysicMaterial _gravel2Material;
        public PhysicMaterial _gravelRockMaterial;
        public PhysicMaterial _middleWadingMaterial;
        public PhysicMaterial _deepWadingMaterial;
        public PhysicMaterial _mudMaterial;
        
        protected override void InitManager()
        {
            // Components and the VPAudio slip settings are fetched directly here, not in a ready
            // callback.
            vehicleWheels = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IWheels>();
            vpAudio = vehicleService.MainVehicle.GetComponentInVehicle<VPAudio>();
            totalSkidIntensity = 0;
            vehicle = vehicleService.MainVehicle.Dynamics;
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref skidEvent);
            StopEvent(ref offEvent);
        }

        protected override void UpdateManager()
        {
            // Example: 50 km/h gives 0.5 over the 0–100 range.
            float speedRatio = MathUtils.Scale(vehicle.VehicleRigidbody.SpeedInKilometersPerHour(), 0, 100, 0, 1);
            SetValue(AudioConstants.Parameters.Velocity, speedRatio);
            
            // Intensity is updated before the skid checks, and the surface is set before Skid_On
            // may start, so both see this frame's values.
            CalculateSkidIntensity();
            CalculateFloor();

            if (StartedToSkid())
            {
                wasSkidding = true;
                
                // On other surfaces the skid still counts as started, so the off event still plays
                // when the skid ends.
                if (skidEvent.IsNull() && _lastMaterial == _asphaltMaterial)
                {
                    skidEvent = PlayEvent(AudioConstants.Event.Skid_On, vehicleService.MainVehicle.Model3D);
                }
            }
            if (FinishedSkidding())
            {
                wasSkidding = false;
                // The off handle is overwritten at each skid end.
                offEvent = PlayEvent(AudioConstants.Event.Skid_Off, vehicleService.MainVehicle.Model3D);
                StopEvent(ref skidEvent);
            }
            // Clearing _lastMaterial makes CalculateFloor run again once the vehicle moves.
            // Without it, a rock or wading material remembered below 3 km/h would never start its
            // loop.
            if (vehicle.VehicleRigidbody.SpeedInKilometersPerHour() < 3)
            {
                StopEvent(ref rocksEvent);
                StopEvent(ref wadingEvent);
                _lastMaterial = null;
            }
        }

        /// <summary>
        /// StartedToSkid and FinishedSkidding detect edges against wasSkidding. IsSkidding compares
        /// the smoothed intensity with the threshold.
        /// </summary>
        private bool StartedToSkid()
        {
            return (!wasSkidding && IsSkidding());
        }

        private bool FinishedSkidding()
        {
            return (wasSkidding && !IsSkidding());
        }

        private bool IsSkidding()
        {
            return (totalSkidIntensity >= SkidThreshold);
        }

        private void CalculateSkidIntensity()
        {
            float skid = 0;
            // Each grounded wheel adds a value from 0 to 1: its slip times its load, mapped
            // between the minimum and maximum skid slip. Example: with a min of 0.2 and a max of
            // 0.8, a product of 0.5 adds 0.5.
            foreach (VehicleBase.WheelState wheelState in vehicleWheels.WheelStates())
            {
                if (wheelState.grounded)
                {
                    skid += Mathf.InverseLerp(vpAudio.wheels.skidMinSlip, vpAudio.wheels.skidMaxSlip, wheelState.combinedTireSlip * wheelState.normalizedLoad);
                }
            }
            // Eases toward the summed target by rate × deltaTime each frame; for example, a rate
            // of 5 at 0.02 s closes 10% of the gap.
            totalSkidIntensity = Mathf.Lerp(totalSkidIntensity, skid * vpAudio.wheels.skidIntensity, vpAudio.wheels.skidRatioChangeRate * Time.deltaTime);
        }

        private void CalculateFloor()
        {
            // Only the first wheel decides the surface.
            IWheelState wheelState = vehicleWheels.WheelStates()[0];
            
            // An airborne wheel or an unchanged surface returns without touching the switches.
            if (!wheelState.grounded || _lastMaterial == wheelState.groundMaterial.physicMaterial)
            {
                return;
            }

            if (wheelState.groundMaterial.physicMaterial == _asphaltMaterial)
            {
                SetSwitch(AudioConstants.Switch.Skid_Surface_Skid_Wet, vehicleService.MainVehicle.Model3D);
                SetSwitch(AudioConstants.Switch.Rolling_Asphalt, vehicleService.MainVehicle.Model3D);
                
                StopEvent(ref rocksEvent);
                StopEvent(ref wadingEvent);
            }
            else if (wheelState.groundMaterial.physicMaterial == _grassMaterial)
            {
                SetSwitch(AudioConstants.Switch.Skid_Skid_Hierba, vehicleService.MainVehicle.Model3D);
                
                StopEvent(ref rocksEvent);
                StopEvent(ref wadingEvent);
            }
            else if (wheelState.groundMaterial.physicMaterial == _sandMaterial || wheelState.groundMaterial.physicMaterial == _gravelMaterial || wheelState.groundMaterial.physicMaterial == _gravel2Material)
            {
                SetSwitch(AudioConstants.Switch.Skid_Surface_Skid_Earth, vehicleService.MainVehicle.Model3D);
                SetSwitch(AudioConstants.Switch.Rolling_Earth, vehicleService.MainVehicle.Model3D);
                
                StopEvent(ref rocksEvent);
                StopEvent(ref wadingEvent);
            }
            else if (wheelState.groundMaterial.physicMaterial == _gravelRockMaterial)
            {
                // Below 3 km/h nothing plays here, but the material is still recorded at the end.
                if (vehicle.VehicleRigidbody.SpeedInKilometersPerHour() >= 3)
                {
                    if (rocksEvent.IsNull())
                    {
                        rocksEvent = PlayEvent(AudioConstants.Event.CarRidging_On, vehicleService.MainVehicle.Model3D);
                    }

                    StopEvent(ref wadingEvent);
                }
            }
            else if (wheelState.groundMaterial.physicMaterial == _deepWadingMaterial || wheelState.groundMaterial.physicMaterial == _middleWadingMaterial || wheelState.groundMaterial.physicMaterial == _mudMaterial)
            {
                if (vehicle.VehicleRigidbody.SpeedInKilometersPerHour() >= 3)
                {
                    if (wadingEvent.IsNull())
                    {
                        wadingEvent = PlayEvent(AudioConstants.Event.CarWading_On, vehicleService.MainVehicle.Model3D);
                    }

                    StopEvent(ref rocksEvent);
                }
            }

            // The material is recorded even when no branch matched, so an unknown material is not
            // reprocessed every frame.
            _lastMaterial = wheelState.groundMaterial.physicMaterial;
        }
    }
}
