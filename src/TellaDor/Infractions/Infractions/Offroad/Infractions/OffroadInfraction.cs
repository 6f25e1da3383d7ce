/*
 * Decides each frame whether too large a share of the main vehicle's wheels stands on ground
 * materials outside the scenery's allowed list, and raises an infraction on that signal. Init
 * builds an edge detector around IsOffroad, resolves the vehicle and the allowed materials, and
 * picks the threshold for the configured vehicle type. Only then does it set _initialized, which
 * Update checks before polling the detector. IsOffroad counts offending grounded wheels using
 * IsAllowedMaterial, and the public isOffroad field mirrors the detector's RawSignal every frame.
 */
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    using VehicleDynamics.Components;

    /*
     * Infraction that is triggered when the share of grounded vehicle wheels on terrains away from the circuit
     * exceeds a threshold that depends on the vehicle type
     */
    public class OffroadInfraction : InfractionMonobehaviour
    {
        private IGlobalSceneryService _globalSceneryService;
        #region Injection

        /// <summary>
        /// The component stays enabled here; the _initialized guard in Update keeps it idle until
        /// Init has run.
        /// </summary>
        [Inject]
        private void Inject(IVehicleService vehicleService, IGlobalSceneryService globalSceneryService)
        {
            _globalSceneryService = globalSceneryService;
            this.vehicleService = vehicleService;
        }
        #endregion

        private IVehicleService vehicleService;
        private IVehicle        query;

        private FilteredSignalEdge flankedIsOffRoad ;
        public bool isOffroad = false;

        private PhysicMaterial[] allowedSceneMaterials;
        private float            _wheelsPercentOffroadForInfraction;
        public  float            wheelsPercentForLightVehicles  = 0.1f;
        public  float            wheelsPercentForMediumVehicles = 0.25f;
        public  float            wheelsPercentForHeavyVehicles  = 0.5f;

        public override void Init()
        {
            flankedIsOffRoad = new FilteredSignalEdge(IsOffroad, 0.1f, 0.1f);
            flankedIsOffRoad.OnHigh += OnOffroadDetected;

            query                   = vehicleService.MainVehicle.Dynamics;
            allowedSceneMaterials = _globalSceneryService.SceneryData.allowedGrounds;

            CalculateWheelsPercentByVehicleType();
            
            _initialized = true;
        }

        private void CalculateWheelsPercentByVehicleType()
        {
            // Light, Medium and Heavy take the matching public field (0.1, 0.25 and 0.5 by
            // default); any other type falls back to a fixed 0.1.
            switch (vehicleService.StaticInfo.HudConfigurationParameters.UserVehicleType)
            {
                case UserVehicleType.Light:
                    _wheelsPercentOffroadForInfraction = wheelsPercentForLightVehicles;
                    break;
                case UserVehicleType.Medium:
                    _wheelsPercentOffroadForInfraction = wheelsPercentForMediumVehicles;
                    break;
                case UserVehicleType.Heavy:
                    _wheelsPercentOffroadForInfraction = wheelsPercentForHeavyVehicles;
                    break;
                default:
                    _wheelsPercentOffroadForInfraction = 0.1f;
                    break;
            }
        }

        private void OnOffroadDetected()
        {
            FireInfractionEvent();
        }
        void Update()
        {
            if (!_initialized) return;
            
            // The detector was created with IsOffroad as its source, so no value is passed here.
            flankedIsOffRoad.Update();   
            isOffroad =flankedIsOffRoad.RawSignal;
        }
        /*
         * Check if the vehicle is out of the track 
         * 
         * Compare WheelStates.groundMaterial with scenario materials list
         */
        bool IsOffroad()
        {
            // Only grounded wheels with a known ground material can count as offending. The
            // division below uses every wheel, however, so airborne wheels lower the share.
            var unallowedMaterialsGroundedWheels = 0;

            foreach (var wheel in query.Wheels.WheelStates())
            {
                if (wheel.grounded && wheel.groundMaterial != null &&
                    !IsAllowedMaterial(wheel.groundMaterial.physicMaterial))
                    unallowedMaterialsGroundedWheels++;
            }

            // With four wheels and a Medium threshold of 0.25, one offending wheel gives 0.25,
            // which is not greater, while two give 0.5 and qualify. With no wheels, 0/0 yields NaN
            // and the comparison is false.
            return (float)unallowedMaterialsGroundedWheels / query.Wheels.WheelStates().Count() >
                   _wheelsPercentOffroadForInfraction;
        }

        bool IsAllowedMaterial(PhysicMaterial roadMaterial)
        {
            // This is a linear search by equality; an empty allowed list makes every material
            // count as offending.
            foreach (var groundMaterial in allowedSceneMaterials)
            {
                if (roadMaterial == groundMaterial)
                    return true;
            }

            return false;
        }

        public override bool IsInfringing()
        {
            return ObjectUtil.IsNotNull(flankedIsOffRoad) &&  flankedIsOffRoad.RawSignal;
        }
        public override void Dispose()
        {
            if (_initialized)
            {
                flankedIsOffRoad.OnHigh -= OnOffroadDetected;
            }
            base.Dispose();
        }
    }
}
