using System;
using System.Collections.Generic;
using System.Linq;
using Obi;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    [RequireComponent(typeof(ObiSolver))]
    [RequireComponent(typeof(ObiEmitter))]
    public class Manager : MonoBehaviour
    {
        // Joins terrain and contact data for interacting with particles
        private class TerrainContactData
        {
            public DeformableTerrain terrain;
            public TerrainCollider collider;
            /// <summary>
            /// Used twice per event: first as a contact count, then as a write cursor into the
            /// slice.
            /// </summary>
            public int counter;
            public int sliceStart;
            public int sliceEnd;

            public TerrainContactData(DeformableTerrain terrain, TerrainCollider collider)
            {
                this.terrain = terrain;
                this.collider = collider;
            }
        }

        // Contact of a particle against a terrain
        public struct ContactData
        {
            public DeformableTerrain terrain;
            public float distance;

            public ContactData(DeformableTerrain terrain, float distance)
            {
                this.terrain = terrain;
                this.distance = distance;
            }
        }

        [Tooltip ( "assign here any Obi Collider that will destroy any particle it touches" )]
        public List<Collider> _particleDestructors = new List<Collider>();
        [Tooltip("When we register pieces to collide with particles on runtime, they will have this collision material set on the new Obi Collider")]
        public ObiCollisionMaterial _obiCollisionMaterial;

        // Private variables
        private List<TerrainModifier> _terrainModifiers = new List<TerrainModifier>();
        private List<DeformableTerrain> _deformableTerrains = new List<DeformableTerrain>();
        private List <TerrainContactData> _terrainAndContactsDB = new List<TerrainContactData>();
        private int terrainsLayer = -1;

        private ObiSolver _obiSolver;
        private ObiEmitter _obiEmitter;
        private ContactData[] _contacts;
        private int[] _contactIndices;

        public List<DeformableTerrain> DeformableTerrains { get { return _deformableTerrains; } }
        
        public event TerrainLoadedHandler OnTerrainLoaded, OnTerrainUnloaded;
        public delegate void TerrainLoadedHandler(int id);

        void Start()
        {
            _obiSolver = GetComponent<ObiSolver>();
            _obiEmitter = GetComponent<ObiEmitter>();

            // Prepare replaced contacts for particles colliding against terrains this frame
            _contacts = new ContactData[_obiSolver.maxParticles];
            _contactIndices = new int[_obiSolver.maxParticles];

            // Add the event handler for when a collision is captured by Obi
            _obiSolver.OnCollision += OnSolverCollisionEvent;
            _obiSolver.OnStepBegin += OnSolverStepBegan;
        }

        private void OnSolverCollisionEvent(object sender, ObiSolver.ObiCollisionEventArgs e)
        {
            if (e.contacts.Count == 0) return;

            Oni.Contact[] obiContacts = e.contacts.Data;

            for (int i = 0; i < e.contacts.Count; i++)
            {
                int particleID = obiContacts[i].particle;
                var distance = obiContacts[i].distance < 0 ? -obiContacts[i].distance : obiContacts[i].distance;
                // Relies on ClearContactInfo having set every distance to float.MaxValue; with the
                // default of 0, no contact would pass this test. Only a particle's closest terrain
                // contact in this event is kept.
                if (distance >= _contacts[particleID].distance) continue;

                #region It is necessary to know if the collided object is an obi collider AND also if the material is mine (that is to say, my terrain)

                Component contactObject;
                TerrainContactData terrainContactData = null; // This data is null until we ensure the contact is with a terrain, all happening in next instructions
                
                if (ObiColliderBase.idToCollider.TryGetValue(obiContacts[i].other, out contactObject)) // Ensure the object actually is an obi collider
                {
                    // No break, so if a collider appears twice, the last matching entry wins.
                    foreach (var db in _terrainAndContactsDB) // Now ensure the contact object is one of my terrains (otherwise this call is not interesting for me)
                    {
                        if (contactObject == db.collider)
                        {
                            terrainContactData = db;
                        }
                    }
                    if (terrainContactData == null)// Contact was against a terrain not in my database, but maybe against a registered particle destructor
                    {
                        foreach (var collider in _particleDestructors)
                        {
                            if (contactObject == collider)
                            {
                                var pInfo = _obiSolver.particleToActor[particleID];
                                (pInfo.actor as ObiEmitter).life[pInfo.indexInActor] = 0;
                                break;
                            }
                        }

                        // Contacts with destructors or with unregistered colliders never reach the
                        // terrain slices.
                        continue;
                    }
                    // Move the particle's count from its previously registered terrain, if any, to this terrain
                    if (_contacts[particleID].distance < float.MaxValue)
                    {
                        var previous = _terrainAndContactsDB.Find(db => db.terrain == _contacts[particleID].terrain);
                        if (previous != null) previous.counter--;
                    }
                    terrainContactData.counter++;
                    // Set new contact for notification to the proper terrain later
                    _contacts[particleID] = new ContactData(terrainContactData.terrain, obiContacts[i].distance);
                }
                else
                    continue;

                #endregion
            }

            // Recalculate slices to take notice of particle contacts for each terrain
            int start = 0;
            int end = 0;
            foreach(var contactsData in _terrainAndContactsDB)
            {
                // Turns the per-terrain counts into consecutive inclusive ranges of
                // _contactIndices. For example, counts 3, 0, 2 give [0,2], [3,2] and [3,4]. A
                // terrain with no contacts gets an end one below its start, so its range is empty.
                end = start + contactsData.counter - 1;
                contactsData.sliceStart = start;
                contactsData.sliceEnd = end;
                // The counter is reset so the next loop can use it as a write cursor inside the
                // slice.
                contactsData.counter = 0;
                start = end + 1;
            }

            // Then recover contact data to populate the index buffer for slicing later
            for (int i = 0; i < _contacts.Length; i++)
            {
                ContactData contactData = _contacts[i];

                if (contactData.terrain == null)
                    continue;

                TerrainContactData terrainContactData = null;
                foreach (var data in _terrainAndContactsDB)
                {
                    if ( data.terrain == contactData.terrain)
                    {
                        terrainContactData = data;
                    }
                }

                // Particle indices go into each terrain's slice in ascending particle order.
                _contactIndices[terrainContactData.sliceStart + terrainContactData.counter] = i;
                terrainContactData.counter++;
            }

            // Do the notification for all cached terrains
            foreach ( var t in _terrainAndContactsDB )
            {
                // Every terrain receives the same shared arrays and reads only its own inclusive
                // range.
                t.terrain.NotifyParticlesImpact ( _obiSolver, _contacts, _contactIndices, t.sliceStart, t.sliceEnd );
            }

            // Resets the buffers so the next collision event starts with no contacts and empty
            // slices.
            ClearContactInfo ();
        }

        void ClearContactInfo()
        {
            // Clear contact cached info for next frame
            for (int i = 0; i < _contacts.Length; i++)
            {
                // float.MaxValue marks a particle with no terrain contact, so any real contact is
                // closer.
                _contacts[i] = new ContactData(null, float.MaxValue); ;
            }
            for (int i = 0; i < _contactIndices.Length; i++)
            {
                // -1 marks an unused slot.
                _contactIndices[i] = -1;
            }
            foreach ( var t in _terrainAndContactsDB )
            {
                t.counter = 0;
                t.sliceStart = 0;
                t.sliceEnd = 0;
            }
        }

        private void OnSolverStepBegan(object sender, EventArgs e)
        {
            // Runs at the start of every solver step, terrains before modifiers.
            foreach (var terrain in _deformableTerrains)
            {
                terrain.FrameStartupActions();
            }

            foreach(var tool in _terrainModifiers)
            {
                tool.FrameStartupActions();
            }
        }

        private void OnDestroy()
        {
            _terrainAndContactsDB.Clear();

            // Unsubscribing stops the solver from calling back into a destroyed component.
            _obiSolver.OnStepBegin -= OnSolverStepBegan;
            _obiSolver.OnCollision -= OnSolverCollisionEvent;
        }

        #region Terrain Registering/Unregistering to the DB
        /// <summary>
        /// Registers a collider present on the scene so that Obi Particles will collide and cause deformations on the terrain
        /// </summary>
        /// <param name="collider"></param>
        public void RegisterParticleCollider ( Collider collider )
        {
            ObiCollider obiCollider = collider.gameObject.GetComponent<ObiCollider> ();
            if ( obiCollider == null )
            {
                obiCollider = collider.gameObject.AddComponent<ObiCollider> ();
            }

            if(obiCollider == null)
                Debug.LogError ( "Cannot register this collider (" + collider.gameObject.name + " as a particle collider for Obi on DeformableTerrains" );

            if(_obiCollisionMaterial != null)
            {
                obiCollider.CollisionMaterial = _obiCollisionMaterial;
            }
        }

        /// <summary>
        /// Registers a terrain of this category
        /// </summary>
        /// <param name="terrain">Terrain to register</param>
        public void RegisterTerrain(DeformableTerrain terrain)
        {
            // The first registered terrain fixes the layer. A terrain on another layer is only
            // logged and is still registered.
            if(terrainsLayer == -1)
                terrainsLayer = terrain.gameObject.layer;
            else if(terrain.gameObject.layer != terrainsLayer)
                Debug.LogError ( "All deformable terrains registered in this Deformable Terrains Manager should have the same layer set. " + terrain.gameObject.name + " should have " + LayerMask.LayerToName ( terrainsLayer ) );

            _deformableTerrains.Add(terrain);
            terrain.Initialize(_obiSolver, _obiEmitter);
            _terrainAndContactsDB.Add ( new TerrainContactData(terrain, terrain.Collider ) );
            // Resets the buffers so the new entry starts with zero counts and every distance
            // returns to the float.MaxValue sentinel.
            ClearContactInfo ();
            
            OnTerrainLoaded?.Invoke ( terrain.Id );
        }

        /// <summary>
        /// Unregisters a new terrain to be managed by this class
        /// </summary>
        /// <param name="terrain">Terrain to unregister</param>
        public void UnregisterTerrain(DeformableTerrain terrain)
        {
            TerrainContactData oldTerrain = null;
            foreach(var contactData in _terrainAndContactsDB)
            {
                if(contactData.terrain == terrain)
                {
                    oldTerrain = contactData;
                }
            }

            // Only the last matching entry is removed.
            if(oldTerrain != null) _terrainAndContactsDB.Remove ( oldTerrain );
            
            // Raised even when the terrain had no entry in the contact list.
            OnTerrainUnloaded?.Invoke ( terrain.Id );

            _deformableTerrains.Remove(terrain);
        }

        /// <summary>
        /// Gets the closest deformable terrain to the corresponding collider position WITHIN the bounds of the terrain's MaximumBounds.
        /// </summary>
        /// <param name="collider">EXTERNAL Collider to look against from</param>
        /// <returns></returns>
        public DeformableTerrain GetNearestTerrain(Collider collider)
        {
            // Returns the first terrain in registration order whose MaximumBounds intersect the
            // collider, or null if none do.
            foreach(var terrain in _deformableTerrains)
            {
                if(terrain.MaximumBounds.Intersects(collider.bounds))
                    return terrain;
            }
            return null;
        }

        /// <summary>
        /// Gets the terrain in which the given collider is currently placed
        /// </summary>
        /// <param name="collider"> EXTERNAL Collider to check</param>
        /// <returns></returns>
        public DeformableTerrain GetCollidingTerrain(Collider collider)
        {
            foreach(var terrain in _deformableTerrains)
            {
                // Uses Bounds, not MaximumBounds, so this check can fail where GetNearestTerrain
                // succeeds.
                if(terrain.Bounds.Intersects(collider.bounds))
                    return terrain;
            }
            return null;
        }

        /// <summary>
        /// Gets the deformable terrain with the given ID present in the scene
        /// </summary>
        /// <param name="id">ID of the terrain to retreive</param>
        /// <returns>The deformable terrain if exists or null otherwise</returns>
        public DeformableTerrain GetTerrain(int id)
        {
            foreach(var terrain in DeformableTerrains)
            {
                if(terrain.Id == id)
                    return terrain;
            }
            return null;
        }
        #endregion

        #region Terrain Modifiers

        public void RegisterTerrainModifier(TerrainModifier modifier)
        {
            _terrainModifiers.Add(modifier);
            // Manager is assigned before the modifier is marked initialized.
            modifier.Manager = this;
            modifier.IsInitialized = true;
        }

        public void UnregisterTerrainModifier(TerrainModifier modifier)
        {
            _terrainModifiers.Remove(modifier);
        }
        #endregion
    }
}
