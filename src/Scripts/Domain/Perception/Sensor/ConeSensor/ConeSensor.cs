/*
 * Reports collisions between the user vehicle and traffic cones. On each Update the sensor scans
 * the shared sight stimuli for cone-tagged sources and finds the RigidBodyObservable on the source
 * or one of its parents. It subscribes to that observable's trigger events while the cone lies
 * within maxDistance and unsubscribes once the cone is farther away. Trigger entries raise
 * ConeCollision and record the colliding object until it exits, and ConeDetected reports whether
 * any such object is recorded. Init must run before Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Perception.Stimulus;
using UnityEngine;


namespace Perception.Sensor
{
    [Serializable]
    public class ConeSensor : SensorBase
    {
        [Range(0.1f, 20f)]
        public float maxDistance;

        /// <summary>
        /// Raised once per colliding object on entry, and not again until that object has exited.
        /// </summary>
        public event Action ConeCollision;

        [HideInInspector]
        public bool ConeDetected
        {
            get
            {
                return _coneInContact.Count > 0;
            }
        }

        /// <summary>
        /// Keyed by the observable's own GameObject, so several cone parts under one observable
        /// share one entry.
        /// </summary>
        private Dictionary<GameObject, RigidBodyObservable> _coneObservables;
        private List<GameObject> _coneInContact;

        private IEnumerable<SightStimulus> EntitiesDetected { get; set; }

        /// <summary>
        /// Scratch reference overwritten for every stimulus in CheckEntities; it carries no meaning
        /// between calls.
        /// </summary>
        private RigidBodyObservable rigidbodyObservable;

        public void Init(IEnumerable<SightStimulus> entitiesDetected)
        {
            _coneObservables = new Dictionary<GameObject, RigidBodyObservable>();
            _coneInContact = new List<GameObject>();
            EntitiesDetected = entitiesDetected;
        }

        public override void Update()
        {
            if (!enabled)
                return;
            CheckEntities();
        }
        
        public override void FinalizeInScene()
        {
            // Copied with ToList because RemoveObservable edits the dictionary during the walk.
            foreach (KeyValuePair<GameObject, RigidBodyObservable> pair in _coneObservables.ToList())
                RemoveObservable(pair.Key, pair.Value);
            _coneObservables.Clear();
            _coneObservables = null;
            _coneInContact.Clear();
            _coneInContact = null;
        }

        private void CheckEntities()
        {
            foreach (SightStimulus sightStimulus in EntitiesDetected)
            {
                rigidbodyObservable = (sightStimulus.Source as Transform).gameObject.GetComponentInParent<RigidBodyObservable>();

                // Stimuli without an observable or without the Cone tag are skipped before any
                // range check.
                if (ObjectUtil.IsNull(rigidbodyObservable) ||
                    ObjectUtil.IsNull(sightStimulus.multiTag) ||
                    !sightStimulus.multiTag.Tags.Contains(Tags.Cone)) continue;
                if (sightStimulus.minDistance <= maxDistance)
                {
                    if (!_coneObservables.Keys.Contains(rigidbodyObservable.gameObject))
                    {
                        AddObservable(rigidbodyObservable.gameObject, rigidbodyObservable);
                    }
                }
                else
                {
                    if (_coneObservables.Keys.Contains(rigidbodyObservable.gameObject))
                    {
                        RemoveObservable(rigidbodyObservable.gameObject,
                            _coneObservables[rigidbodyObservable.gameObject]);
                    }
                }
            }
        }

        private void RemoveObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if (ObjectUtil.IsNotNull(rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver -= ConeInContact;
                rigidbodyObservable.OnTriggerExitObserver -= ConeOutContact;
            }

            _coneObservables.Remove(go);
        }

        private void AddObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if (ObjectUtil.IsNotNull(rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver += ConeInContact;
                rigidbodyObservable.OnTriggerExitObserver += ConeOutContact;
            }

            _coneObservables.Add(go, rigidbodyObservable);
        }

        private void ConeOutContact(Collider col, GameObject self)
        {
            // Unlike entry, exit applies no layer filter; only objects recorded on entry are
            // removed.
            if (_coneInContact.Contains(col.gameObject))
            {
                _coneInContact.Remove(col.gameObject);
            }
        }

        private void ConeInContact(Collider col, GameObject self)
        {
            // Trigger colliders and objects outside the layer named P_UserVehicle are ignored.
            if(col.isTrigger || col.gameObject.layer != LayerMask.NameToLayer("P_UserVehicle"))
                return;
            if (_coneInContact.Contains(col.gameObject))
                return;
            // Raised before the object is recorded, so a handler that reads ConeDetected sees the
            // state from before this contact.
            if (ObjectUtil.IsNotNull(ConeCollision))
            {
                ConeCollision();
            }
            _coneInContact.Add(col.gameObject);
        }

    }
}
