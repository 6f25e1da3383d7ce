/*
 * Plays collision sounds for the main vehicle at the point of contact, choosing the material
 * variant from tags on the struck collider. InitManager fills the material-to-switch table, picks
 * a default material from the exercise parameters, subscribes to the rigidbody's collision event
 * and builds a mask of ground layers. Each collision that has a collider and is not on a ground
 * layer moves a shared pivot to the contact point. It then sets the material switch on that pivot
 * and plays a hard, low or mid collision event there.
 */
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class VehicleCollisionAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;
        [Inject] IContextService context;

        PlayingAudioId collisionEvent;
        /// <summary>
        /// Holds the bits of the P_Ground, P_SandTerrain and P_GroundTerrain layers; contacts on
        /// these layers produce no sound.
        /// </summary>
        LayerMask layerMask = 0;

        /// <summary>
        /// One pivot is reused for every collision, so each new contact moves it to the new point.
        /// </summary>
        GameObject collisionSoundPivot;

        CollisionMaterial defaultCollisionMaterial;

        enum CollisionMaterial
        {
            Metal,
            Wood,
            Concrete,
            Meat,
            Plastic,
            None
        }

        Dictionary<CollisionMaterial, AudioGroupID> collisionsAudioMaterials;

        protected override void InitManager()
        {
            // The table must exist first, because the default material and the initial switch are
            // both looked up in it.
            InitMaterialsDict();

            SetDefaultCollisionMaterial();

            SetSwitch(DefaultCollisionMaterial(), vehicleService.MainVehicle.Model3D);
      
            vehicleService.MainVehicle.Dynamics.VehicleRigidbody.OnVehicleCollision += OnCollisionDetected;
            
            collisionSoundPivot = new GameObject("Collision Sound Pivot");

            // Layer index n becomes bit 1 << n; for example, layer 8 sets bit 256.
            layerMask = 1 << LayerMask.NameToLayer("P_Ground");
            layerMask.value = layerMask.value | 1 << LayerMask.NameToLayer("P_SandTerrain");
            layerMask.value = layerMask.value | 1 << LayerMask.NameToLayer("P_GroundTerrain");
        }
        
        void OnCollisionDetected( CollisionData colData)
        {
            if(ObjectUtil.IsNotNull(colData.LastContactedCollider))
            {
                if(IsValidCollision(colData))
                {
                    collisionSoundPivot.transform.position = colData.ContactPoint;

                    SetSwitch(SwitchToSet(colData), collisionSoundPivot);

                    if (colData.Type == CollisionData.CollisionType.Hard)
                    {
                        collisionEvent = PlayEvent(AudioConstants.Event.Collision_Hard, collisionSoundPivot);
                    }
                    else
                    {
                        // Soft collisions under 20 km/h use the low event; 20 km/h and above use
                        // the mid event.
                        if (colData.SpeedInKmPerHour < 20)
                        {
                            collisionEvent = PlayEvent(AudioConstants.Event.Collision_Low, collisionSoundPivot);
                        }
                        else
                        {
                            collisionEvent = PlayEvent(AudioConstants.Event.Collision_Mid, collisionSoundPivot);
                        }
                    }
                }
            }
        }

        bool IsValidCollision(CollisionData colData)
        { 
            int colliderLayerBit = 1 << colData.LastContactedCollider.gameObject.layer;
            // Returns true only when the collider's layer bit is absent from the mask. For
            // example, a layer 8 collider gives bit 256; if the mask holds 256, the AND equals the
            // bit and the collision is skipped.
            return (layerMask.value & colliderLayerBit) != colliderLayerBit;
        }
        
        AudioGroupID SwitchToSet(CollisionData colData)
        { 
            AudioGroupID switchToSet = DefaultCollisionMaterial();
            // Tags are read from the MultiTag on the struck collider's own object. They are tried
            // in the order Wood, Metal, Concrete, Meat, Plastic, so the first match wins when
            // several are present, and no match keeps the default.
            var myParent = colData.LastContactedCollider.GetComponent<MultiTag>();

            if (ObjectUtil.IsNotNull(myParent))
            {
                if (myParent.ContainsTag(Tags.Wood_Collider))
                {
                    switchToSet = collisionsAudioMaterials[CollisionMaterial.Wood];
                }
                else if (myParent.ContainsTag(Tags.Metal_Collider))
                {
                    switchToSet = collisionsAudioMaterials[CollisionMaterial.Metal];
                }
                else if (myParent.ContainsTag(Tags.Concrete_Collider))
                {
                    switchToSet = collisionsAudioMaterials[CollisionMaterial.Concrete];
                }
                else if (myParent.ContainsTag(Tags.Meat_Collider))
                {
                    switchToSet = collisionsAudioMaterials[CollisionMaterial.Meat];
                }
                else if (myParent.ContainsTag(Tags.Plastic_Collider))
                {
                    switchToSet = collisionsAudioMaterials[CollisionMaterial.Plastic];
                }
            }

            return switchToSet;
        }
        
        protected override void FinalizeManager()
        {
            vehicleService.MainVehicle.Dynamics.VehicleRigidbody.OnVehicleCollision -= OnCollisionDetected;
            StopEvent(ref collisionEvent);

            // After this, the table is gone, so DefaultCollisionMaterial and SwitchToSet must not
            // be called.
            collisionsAudioMaterials?.Clear();
            collisionsAudioMaterials = null;
        }

        void SetDefaultCollisionMaterial()
        {
            // Metal is the default unless the exercise parameters give CHARGE_TYPE as
            // INDIVISIBLE_SOLID, which changes it to Wood.
            defaultCollisionMaterial = CollisionMaterial.Metal;

            string chargeType = string.Empty;

            // When the key is missing, TryGetValue sets chargeType to null, which fails the
            // comparison and keeps Metal.
            context.OriginalExerciseParameteres.TryGetValue("CHARGE_TYPE", out chargeType);

            if(chargeType == "INDIVISIBLE_SOLID")
            {
                defaultCollisionMaterial = CollisionMaterial.Wood;
            }
        }

        AudioGroupID DefaultCollisionMaterial()
        {
            return collisionsAudioMaterials[defaultCollisionMaterial];
        }

        void InitMaterialsDict()
        {
            collisionsAudioMaterials = new Dictionary<CollisionMaterial, AudioGroupID>();

            collisionsAudioMaterials.Add(CollisionMaterial.Metal, AudioConstants.Switch.Collisions_Materials_Metal);
            collisionsAudioMaterials.Add(CollisionMaterial.Wood, AudioConstants.Switch.Collisions_Materials_Wood);
            collisionsAudioMaterials.Add(CollisionMaterial.Concrete, AudioConstants.Switch.Collisions_Materials_Concrete);
            collisionsAudioMaterials.Add(CollisionMaterial.Meat, AudioConstants.Switch.Collisions_Materials_Meat);
            collisionsAudioMaterials.Add(CollisionMaterial.Plastic, AudioConstants.Switch.Collisions_Materials_Plastic);
            collisionsAudioMaterials.Add(CollisionMaterial.None, AudioConstants.Switch.Collisions_Materials_No_Material);
        }
    }
}
