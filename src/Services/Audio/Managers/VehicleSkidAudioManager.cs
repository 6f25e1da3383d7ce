/*
 * Produces tyre skid and rolling sounds for the main vehicle. Each frame UpdateManager sends the
 * absolute speed and smooths a skid intensity from all grounded wheels. It reselects surface
 * switches when the first wheel's ground material changes, and plays skid start and stop events
 * when the intensity crosses a threshold upward or downward. The skid sound comes from a child
 * object of the vehicle model that is moved against the sensed acceleration. Three lookup tables
 * map environment modifiers to more switches, applied at start-up, on each enabled modifier and
 * after a return to asphalt.
 */
using System.Collections.Generic;
using TellaDor.Services.Audio;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;
using IEnvironmentService = TellaDor.Services.EnvironmentService.IEnvironmentService;
using IModifierEnvironment = TellaDor.Services.EnvironmentService.IModifierEnvironment;

namespace TellaDor.Services.Audio.Managers
{
    public class VehicleSkidAudioManager : BaseAudioManager
    {
        /// <summary>
        /// CalculateFloor compares these materials by reference against the first wheel's ground
        /// material. A material that matches none of them sets no switch but still restarts the
        /// rolling event.
        /// </summary>
        public PhysicMaterial _asphaltMaterial;
        public PhysicMaterial _grassMaterial;
        public PhysicMaterial _sandMaterial;
        public PhysicMaterial _gravelMaterial;
        private PhysicMaterial _lastMaterial;

        /// <summary>
        /// skidMinSlip and skidMaxSlip bound the per-wheel slip times load value that is mapped
        /// onto 0 to 1. skidIntensity scales the sum over the wheels, and skidRatioChangeRate sets
        /// how fast the smoothed value follows that sum.
        /// </summary>
        public float skidMinSlip = 0.2f;
        public float skidMaxSlip = 7f;
        public float skidIntensity = 0.6f;
        public float skidRatioChangeRate = 40f;

        /// <summary>
        /// The smoothed intensity counts as skidding at or above SkidThreshold. deadZone is the
        /// lowest absolute lateral acceleration at which the skid direction and sound position are
        /// still updated.
        /// </summary>
        private const float SkidThreshold = 0.55f;
        private const float deadZone = 0.15f;

        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;

        [Inject]
        private IEnvironmentService environmentService;
        
        
        // Components
        private VehicleDynamics.IWheels vehicleWheels;
        private VehicleDynamics.Sensor.ISensorController sensorController;
        private VehicleDynamics.IVehicle vehicle;

        // Variables
        private float totalSkidIntensity;
        /// <summary>
        /// Last frame's skid state. It is compared with IsSkidding so that the start event and the
        /// stop event each play once per skid.
        /// </summary>
        private bool wasSkidding;
        
        // Switchs
        private Dictionary<TModifiers, AudioGroupID> skidSwitchs;
        private Dictionary<TModifiers, AudioGroupID> skidOffSwitchs;
        private Dictionary<TModifiers, AudioGroupID> rollingSwitchs;
        
        // Events
        private PlayingAudioId roadEvent;

        // GameObjects
        private GameObject skidSoundPosition;

        /// <summary>
        /// The switch tables must exist before SetInitialSwitch reads them, and the sound position
        /// object must exist before switches are set on it. That is why the tables are built first
        /// and the initial switches are applied last.
        /// </summary>
        protected override void InitManager()
        {
            InitEnvironmentSwitchs();
            
            vehicleWheels = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IWheels>();
            sensorController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.Sensor.ISensorController>();
            totalSkidIntensity = 0f;

            vehicle = vehicleService.MainVehicle.Dynamics;
            skidSoundPosition = new GameObject("Skid Sound Position");
            skidSoundPosition.transform.parent = vehicleService.MainVehicle.Model3D.transform;

            SetInitialSwitch();
            // Each modifier enabled after start-up is passed to SetSwitchs. FinalizeManager
            // removes this same handler.
            environmentService.OnModifierEnabled += OnEnvironmentChange;
        }

        private void SetInitialSwitch()
        {
            foreach (var env in environmentService.EnvironmentConfig.ModifiersApplied)
            {
                SetSwitchs(env);
            }
        }

        protected override void FinalizeManager()
        {
            environmentService.OnModifierEnabled -= OnEnvironmentChange;

            skidSwitchs?.Clear();
            skidOffSwitchs?.Clear();
            rollingSwitchs?.Clear();

            skidSwitchs = null;
            skidOffSwitchs = null;
            rollingSwitchs = null;
        }

        protected override void UpdateManager()
        {
            // Unlike the other vehicle parameters, this speed is sent unscaled in km/h and with no
            // target object.
            SetValue(AudioConstants.Parameters.Velocidad, Mathf.Abs(vehicle.VehicleRigidbody.SpeedInKilometersPerHour()));
            
            CalculateSkidIntensity();
            CalculateFloor();
            
            // The start check runs before the finish check, and both read the same intensity. Once
            // a start sets wasSkidding, FinishedSkidding is false for that frame, so at most one
            // of the two events fires per frame.
            if (StartedToSkid())
            {
                wasSkidding = true;
                PlayEvent(AudioConstants.Event.Skid_On, skidSoundPosition);
            }

            if(FinishedSkidding())
            {
                wasSkidding = false;
                PlayEvent(AudioConstants.Event.Skid_Off, skidSoundPosition);
            }

            if (IsSkidding() && HasLateralVelocity())
            {
                SetValue(AudioConstants.Parameters.Skid_Direction, LateralVelocity(), skidSoundPosition);
                SetPosition();
            }
        }

        private void SetPosition()
        {
            // The parent is the vehicle model, so the sound sits opposite the direction of
            // acceleration in the model's local space, one normalized unit away.
            skidSoundPosition.transform.localPosition = -sensorController.AccelerationNormalized;
        }

        private void OnEnvironmentChange(IModifierEnvironment environmentModifier)
        {
            SetSwitchs(environmentModifier); 
        }

        private bool StartedToSkid()
        {
            return !wasSkidding && IsSkidding();
        }

        private bool FinishedSkidding()
        {
            return wasSkidding && !IsSkidding();
        }
        
        private bool IsSkidding()
        {
            return totalSkidIntensity >= SkidThreshold;
        }
        
        private bool HasLateralVelocity()
        {
            return LateralVelocity() > deadZone;
        }

        private float LateralVelocity()
        {
            // Only the x component of the normalized acceleration is used, as an absolute value,
            // so left and right give the same parameter.
            return Mathf.Abs(sensorController.AccelerationNormalized.x);
        }

        /// <summary>
        /// Each grounded wheel adds InverseLerp(skidMinSlip, skidMaxSlip, slip × load), clamped to
        /// 0 to 1; wheels in the air add nothing. With the defaults, a wheel at slip × load 3.6
        /// adds (3.6 − 0.2) / 6.8 = 0.5. Two such wheels sum to 1.0, and scaling by 0.6 gives a
        /// target of 0.6, above the 0.55 threshold.
        /// </summary>
        private void CalculateSkidIntensity()
        {
            float skid0 = 0;
            foreach (var wheelState in vehicleWheels.WheelStates())
            {
                if (wheelState.grounded)
                {
                    skid0 += Mathf.InverseLerp(skidMinSlip, skidMaxSlip, wheelState.combinedTireSlip * wheelState.normalizedLoad);
                }
            }

            // Lerp uses t = 40 × deltaTime. At 60 fps t ≈ 0.67, so the value closes two thirds of
            // the gap each frame. From a deltaTime of 0.025 s upward, t is 1 or more, Lerp clamps
            // it, and the value jumps straight to the target.
            totalSkidIntensity = Mathf.Lerp(totalSkidIntensity, skid0 * skidIntensity, skidRatioChangeRate * Time.deltaTime);
        }

        private void CalculateFloor()
        {
            // Returns early when the wheel set or its array is missing or the array is empty. Only
            // the first wheel decides the surface, and nothing changes while it is in the air or
            // on the same material as last time.
            if(ObjectUtil.IsNull(vehicleWheels) || ObjectUtil.IsNull(vehicleWheels.WheelStates()) || vehicleWheels.WheelStates().Length == 0)
                return;
            
            var wheelState = vehicleWheels.WheelStates()[0];
            if (!wheelState.grounded)
                return;

            if(_lastMaterial == wheelState.groundMaterial.physicMaterial)
                return;

            if (wheelState.groundMaterial.physicMaterial == _asphaltMaterial)
            {
                SetSwitch(AudioConstants.Switch.Skid_Off_Skid_Off_Dry, skidSoundPosition);
                SetSwitch(AudioConstants.Switch.Skid_Surface_Skid_Dry, skidSoundPosition);
                
                SetSwitch(AudioConstants.Switch.Rolling_Asphalt, vehicleService.MainVehicle.Model3D);
                // Asphalt sets the dry switches and then reapplies the current environment
                // modifiers. Where the tables give a wet, icy or other weather switch, it replaces
                // the dry one just set.
                SetInitialSwitch();
            }
            else if (wheelState.groundMaterial.physicMaterial == _grassMaterial)
            {
                SetSwitch(AudioConstants.Switch.Skid_Off_Skid_Off_Earth, skidSoundPosition);
                SetSwitch(AudioConstants.Switch.Skid_Surface_Skid_Grass, skidSoundPosition);
                
                SetSwitch(AudioConstants.Switch.Rolling_Grass, vehicleService.MainVehicle.Model3D);
            }
            else if (wheelState.groundMaterial.physicMaterial == _sandMaterial || wheelState.groundMaterial.physicMaterial == _gravelMaterial)
            {
                SetSwitch(AudioConstants.Switch.Skid_Off_Skid_Off_Earth, skidSoundPosition);
                SetSwitch(AudioConstants.Switch.Skid_Surface_Skid_Earth, skidSoundPosition);
                
                SetSwitch(AudioConstants.Switch.Rolling_Earth, vehicleService.MainVehicle.Model3D);
            }

            // Each change of material stops the rolling event and starts it again after the new
            // switches are set.
            if (ObjectUtil.IsNotNull(roadEvent))
            {
                StopEvent(roadEvent,true);
                roadEvent = null;
            }
            roadEvent = PlayEvent(AudioConstants.Event.Rolling_On, vehicleService.MainVehicle.Model3D);
            
            // Stored last, so later frames return early until the first wheel lands on a different
            // material.
            _lastMaterial = wheelState.groundMaterial.physicMaterial;
        }

        /// <summary>
        /// Each table is looked up on its own. A modifier that is missing from a table, or mapped
        /// to None_, leaves that switch as it is.
        /// </summary>
        private void SetSwitchs(IModifierEnvironment modifier)
        {
            SetSkidSwitch(modifier);
            SetSkidOffSwitch(modifier);
            SetRollingSwitch(modifier);
        }

        private void SetSkidSwitch(IModifierEnvironment environment)
        {
            if (!skidSwitchs.ContainsKey(environment.ModifierType)) 
                return;
            
            SetSwitchIfNotNone(skidSwitchs[environment.ModifierType], skidSoundPosition);
        }

        private void SetSkidOffSwitch(IModifierEnvironment environment)
        {
            if (!skidOffSwitchs.ContainsKey(environment.ModifierType)) 
                return;
            
            SetSwitchIfNotNone(skidOffSwitchs[environment.ModifierType], skidSoundPosition);
        }

        private void SetRollingSwitch(IModifierEnvironment environment)
        {
            if (!rollingSwitchs.ContainsKey(environment.ModifierType)) 
                return;
            
            SetSwitchIfNotNone(rollingSwitchs[environment.ModifierType], vehicleService.MainVehicle.Model3D);
        }

        private void SetSwitchIfNotNone(AudioGroupID switchId, GameObject go)
        {
            // FOG and WIND map to None_ in all three tables, so enabling them keeps whatever
            // switch is already set.
            if (switchId == AudioConstants.Switch.None_)
                return;
            
            SetSwitch(switchId, go);
        }

        /// <summary>
        /// Each table holds the same twelve modifiers. Add throws on a repeated key, so each
        /// modifier can appear only once per table.
        /// </summary>
        private void InitEnvironmentSwitchs()
        {
            skidSwitchs = new Dictionary<TModifiers, AudioGroupID>();
            skidSwitchs.Add(TModifiers.SUNNY, AudioConstants.Switch.Skid_Surface_Skid_Dry);
            skidSwitchs.Add(TModifiers.CLOUDY, AudioConstants.Switch.Skid_Surface_Skid_Dry);
            skidSwitchs.Add(TModifiers.RAINY, AudioConstants.Switch.Skid_Surface_Skid_Wet);
            skidSwitchs.Add(TModifiers.ICY, AudioConstants.Switch.Skid_Surface_Skid_Frozen);
            skidSwitchs.Add(TModifiers.HAIL, AudioConstants.Switch.Skid_Surface_Skid_Wet);
            skidSwitchs.Add(TModifiers.FOG, AudioConstants.Switch.None_);
            skidSwitchs.Add(TModifiers.WIND, AudioConstants.Switch.None_);
            skidSwitchs.Add(TModifiers.AQUAPLANING, AudioConstants.Switch.Skid_Surface_Skid_Wet);
            skidSwitchs.Add(TModifiers.OIL, AudioConstants.Switch.Skid_Surface_Skid_Oil);
            skidSwitchs.Add(TModifiers.DEGRADED_ASPHALT, AudioConstants.Switch.Skid_Surface_Skid_Bad_Asphalt);
            skidSwitchs.Add(TModifiers.ICY_ADHERENCE, AudioConstants.Switch.Skid_Surface_Skid_Frozen);
            skidSwitchs.Add(TModifiers.SNOW, AudioConstants.Switch.Skid_Surface_Skid_Wet);
            
            skidOffSwitchs = new Dictionary<TModifiers, AudioGroupID>();
            skidOffSwitchs.Add(TModifiers.SUNNY, AudioConstants.Switch.Skid_Off_Skid_Off_Dry);
            skidOffSwitchs.Add(TModifiers.CLOUDY, AudioConstants.Switch.Skid_Off_Skid_Off_Dry);
            skidOffSwitchs.Add(TModifiers.RAINY, AudioConstants.Switch.Skid_Off_Skid_Off_Wet);
            skidOffSwitchs.Add(TModifiers.ICY, AudioConstants.Switch.Skid_Off_Skid_Off_Wet);
            skidOffSwitchs.Add(TModifiers.HAIL, AudioConstants.Switch.Skid_Off_Skid_Off_Wet);
            skidOffSwitchs.Add(TModifiers.FOG, AudioConstants.Switch.None_);
            skidOffSwitchs.Add(TModifiers.WIND, AudioConstants.Switch.None_);
            skidOffSwitchs.Add(TModifiers.AQUAPLANING, AudioConstants.Switch.Skid_Off_Skid_Off_Wet);
            skidOffSwitchs.Add(TModifiers.OIL, AudioConstants.Switch.Skid_Off_Skid_Off_Wet);
            skidOffSwitchs.Add(TModifiers.DEGRADED_ASPHALT, AudioConstants.Switch.Skid_Off_Skid_Off_Dry);
            skidOffSwitchs.Add(TModifiers.ICY_ADHERENCE, AudioConstants.Switch.Skid_Off_Skid_Off_Wet);
            skidOffSwitchs.Add(TModifiers.SNOW, AudioConstants.Switch.Skid_Off_Skid_Off_Wet);
            
            rollingSwitchs = new Dictionary<TModifiers, AudioGroupID>();
            rollingSwitchs.Add(TModifiers.SUNNY, AudioConstants.Switch.Rolling_Asphalt);
            rollingSwitchs.Add(TModifiers.CLOUDY, AudioConstants.Switch.Rolling_Asphalt);
            rollingSwitchs.Add(TModifiers.RAINY, AudioConstants.Switch.Rolling_Water);
            rollingSwitchs.Add(TModifiers.ICY, AudioConstants.Switch.Rolling_Frozen);
            rollingSwitchs.Add(TModifiers.HAIL, AudioConstants.Switch.Rolling_Water);
            rollingSwitchs.Add(TModifiers.FOG, AudioConstants.Switch.None_);
            rollingSwitchs.Add(TModifiers.WIND, AudioConstants.Switch.None_);
            rollingSwitchs.Add(TModifiers.AQUAPLANING, AudioConstants.Switch.Rolling_Water);
            rollingSwitchs.Add(TModifiers.OIL, AudioConstants.Switch.Rolling_Oil);
            rollingSwitchs.Add(TModifiers.DEGRADED_ASPHALT, AudioConstants.Switch.Rolling_Bad_Asphalt);
            rollingSwitchs.Add(TModifiers.ICY_ADHERENCE, AudioConstants.Switch.Rolling_Frozen);
            rollingSwitchs.Add(TModifiers.SNOW, AudioConstants.Switch.Rolling_Water);
        }
    }
}
