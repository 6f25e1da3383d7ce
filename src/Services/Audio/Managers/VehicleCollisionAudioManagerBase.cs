/*
 * Selects the audio switch that tells the collision sound which material to use for the main
 * vehicle. InitManager fills the material-to-switch map, chooses a default material from the
 * exercise parameters, then sets that switch on the vehicle's 3D model. The map must be filled
 * first, because DefaultCollisionMaterial reads from it. SwitchToSet does not use the collision
 * data it receives and returns the same default switch. FinalizeManager stops the stored collision
 * event and drops the map.
 */
using TellaDor;
using TellaDor.Configuration;
using TellaDor.Services.Audio;
using TellaDor.Services.Audio.Managers;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using static VehicleDynamics.Characteristics.CharacteristicContainer;
namespace TellaDor.Services.Audio.Managers
{
    public class VehicleCollisionAudioManagerBase : BaseAudioManager
    {
        [Inject]
        protected VehicleDynamics.IVehicleService vehicleService;
        [Inject]
        protected IContextService context;

	    protected CollisionMaterial defaultCollisionMaterial;
	
        protected Dictionary<CollisionMaterial, AudioGroupID> collisionsAudioMaterials;
        /// <summary>
        /// Keys of collisionsAudioMaterials. InitMaterialsDict adds an entry for each of the three
        /// members, so a lookup by any member succeeds after it has run.
        /// </summary>
        protected enum CollisionMaterial
        {
            Metal,
            Wood,
            Concrete
        }
        protected PlayingAudioId collisionEvent;
        protected override void InitManager()
        {
	        InitMaterialsDict();
            SetDefaultCollisionMaterial();
            globalAudioService.SetSwitch(DefaultCollisionMaterial(), vehicleService.MainVehicle.Model3D);
	    }
        protected AudioGroupID SwitchToSet(VehicleDynamics.CollisionData colData)
        {
	        return DefaultCollisionMaterial();
	    }
        protected AudioGroupID DefaultCollisionMaterial()
        {
	        return collisionsAudioMaterials[defaultCollisionMaterial];
	    }
        protected void InitMaterialsDict()
        {
            collisionsAudioMaterials = new Dictionary<CollisionMaterial, AudioGroupID>()
            {
                { CollisionMaterial.Metal, AudioConstants.Switch.Collisions_Materials_Metal },
                { CollisionMaterial.Wood, AudioConstants.Switch.Collisions_Materials_Wood },
                { CollisionMaterial.Concrete, AudioConstants.Switch.Collisions_Materials_Concrete}
            };
        }

        /// <summary>
        /// Metal is the fallback, and only the exact CHARGE_TYPE value INDIVISIBLE_SOLID selects
        /// Wood. If the key is missing or holds any other text, the comparison fails and Metal
        /// stays.
        /// </summary>
        private void SetDefaultCollisionMaterial()
        {
            defaultCollisionMaterial = CollisionMaterial.Metal;
            string chargeType = string.Empty;
            context.OriginalExerciseParameteres.TryGetValue("CHARGE_TYPE", out chargeType);
            
            if (chargeType == "INDIVISIBLE_SOLID")
            {
                defaultCollisionMaterial = CollisionMaterial.Wood;
            }
        }
        
        protected override void FinalizeManager()
        {
	        StopEvent(ref collisionEvent);
	        collisionsAudioMaterials.Clear();
	        collisionsAudioMaterials = null;
        }
   }
}
