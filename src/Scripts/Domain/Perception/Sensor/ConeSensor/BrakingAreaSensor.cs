/*
 * Detects when the user vehicle drives onto an escape-lane braking area and reports it through
 * OnVehicleDecelerating. On each Update the sensor first scans the shared sight stimuli for
 * sources tagged EscapeLane. It subscribes to the trigger events of areas within maxDistance and
 * unsubscribes from areas that are farther away. Trigger entries fill a list of vehicle objects in
 * contact, and while that list is not empty the wheels' last ground hits are checked for the
 * "Escape Lane" physic material. Init must run before Update, and FinalizeInScene drops every
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Perception.Stimulus;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
namespace Perception.Sensor
{
    [Serializable]
    public class BrakingAreaSensor : SensorBase
    {
        [Range(0.1f, 5f)]
        public float maxDistance;

        /// <summary>
        /// Raised with true when a wheel first lands on the braking material, and with false when
        /// the last tracked vehicle object leaves the area's triggers.
        /// </summary>
        public event Action<bool> OnVehicleDecelerating;

        /// <summary>
        /// Keyed by the stimulus source's GameObject. The value is null when that object has no
        /// RigidBodyObservable; the key is still stored and marks the area as seen, but nothing is
        /// subscribed.
        /// </summary>
        private Dictionary<GameObject, RigidBodyObservable> _brakingAreaObservables;

        /// <summary>
        /// Edge flag, so the true event fires once per entry rather than on every frame.
        /// </summary>
        private bool _vehicleDecelerating;

        /// <summary>
        /// Parent GameObjects of user-vehicle colliders currently inside a watched trigger, each
        /// held once.
        /// </summary>
        private List<GameObject> _vehicleObjectsInContact;

        private IVehicleService _vehicleService;

        /// <summary>
        /// Compared by exact, case-sensitive equality with the name of the material under each
        /// wheel's last ground hit.
        /// </summary>
        private const string BreakingAreaPhysicMaterialName = "Escape Lane";

        private IEnumerable<SightStimulus> EntitiesDetected { get; set; }

        public void Init(IEnumerable<SightStimulus> entitiesDetected, IVehicleService vehicleService)
        {
            _brakingAreaObservables = new Dictionary<GameObject, RigidBodyObservable>();
            _vehicleObjectsInContact = new List<GameObject>();
            EntitiesDetected = entitiesDetected;
            _vehicleService = vehicleService;
        }

        public override void Update()
        {
            if (!enabled)
                return;
            CheckEntities();
            CheckWheelsContact();
        }

        private void CheckEntities()
        {
            foreach (SightStimulus sightStimulus in EntitiesDetected)
            {
                if (!ObjectUtil.IsNotNull(sightStimulus.multiTag) ||
                    !sightStimulus.multiTag.Tags.Contains(Tags.EscapeLane)) continue;
                // Areas in range are subscribed once and areas seen beyond range are unsubscribed,
                // so a source never enters the dictionary twice.
                if (sightStimulus.minDistance <= maxDistance)
                {
                    if (!_brakingAreaObservables.Keys.Contains((sightStimulus.Source as Transform).gameObject))
                    {
                        RigidBodyObservable rigidBodyObservable = (sightStimulus.Source as Transform).gameObject.GetComponent<RigidBodyObservable>();
                        AddObservable((sightStimulus.Source as Transform).gameObject, rigidBodyObservable);
                    }
                }
                else if (_brakingAreaObservables.Keys.Contains((sightStimulus.Source as Transform).gameObject))
                {
                    RemoveObservable((sightStimulus.Source as Transform).gameObject,
                        _brakingAreaObservables[(sightStimulus.Source as Transform).gameObject]);
                }
            }
        }

        private void RemoveObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if (ObjectUtil.IsNotNull(rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver -= ExpansionJointInContact;
                rigidbodyObservable.OnTriggerExitObserver -= ExpansionJointOutContact;
            }
            _brakingAreaObservables.Remove(go);
        }

        private void AddObservable(GameObject go, RigidBodyObservable rigidbodyObservable)
        {
            if (ObjectUtil.IsNotNull(rigidbodyObservable))
            {
                rigidbodyObservable.OnTriggerEnterObserver += ExpansionJointInContact;
                rigidbodyObservable.OnTriggerExitObserver += ExpansionJointOutContact;
            }
            _brakingAreaObservables.Add(go, rigidbodyObservable);
        }

        private void ExpansionJointOutContact(Collider col, GameObject self)
        {
            // Exits from objects that were never added, such as triggers or colliders on other
            // layers, are ignored.
            if (!_vehicleObjectsInContact.Contains(col.transform.parent.gameObject)) return;
            _vehicleObjectsInContact.Remove(col.transform.parent.gameObject);
            // False is raised only when no tracked object remains, so a vehicle with several parts
            // in contact stays decelerating until all of them have left.
            if (_vehicleObjectsInContact.Count < 1 &&
                ObjectUtil.IsNotNull(OnVehicleDecelerating))
            {
                OnVehicleDecelerating(false);
            }
        }

        private void ExpansionJointInContact(Collider col, GameObject self)
        {
            // Several colliders under one parent count as a single entry, and trigger colliders or
            // colliders on other layers are skipped.
            if (col.gameObject.layer != LayerMask.NameToLayer("P_UserVehicle")||
                col.isTrigger||
                _vehicleObjectsInContact.Contains(col.transform.parent.gameObject)) return;
            _vehicleObjectsInContact.Add(col.transform.parent.gameObject);
        }

        private void CheckWheelsContact()
        {
            if (ObjectUtil.IsNotNull(_vehicleObjectsInContact) &&
                _vehicleObjectsInContact.Count > 0)
            {
                IVehicle vehicle = _vehicleService.MainVehicle.Dynamics;
                if (vehicle != null)
                {
                    bool evt = false;
                    // Each wheel that has a material overwrites the flag, and the loop stops at
                    // the first wheel on the braking material. Example: with the flag false, wheel
                    // 0 on asphalt and wheel 1 on Escape Lane, evt becomes true and the loop
                    // stops. On the next frame the flag is already true, so no second event fires.
                    foreach (IWheelState state in vehicle.Wheels.WheelStates())
                    {
                        if (ObjectUtil.IsNotNull(state.lastGroundHit) &&
                            ObjectUtil.IsNotNull(state.lastGroundHit.physicMaterial))
                        {
                            if (!_vehicleDecelerating && state.lastGroundHit.physicMaterial.name.Equals(BreakingAreaPhysicMaterialName))
                                evt = true;
                            _vehicleDecelerating = state.lastGroundHit.physicMaterial.name.Equals(BreakingAreaPhysicMaterialName);
                            if (_vehicleDecelerating)
                                break;
                        }
                    }
                    if (evt && ObjectUtil.IsNotNull(OnVehicleDecelerating))
                    {
                        OnVehicleDecelerating(true);
                    }
                }
            }
            else if (_vehicleDecelerating)
            {
                _vehicleDecelerating = false;
            }
        }

        public override void FinalizeInScene()
        {
            // ToList takes a snapshot because RemoveObservable deletes from the dictionary being
            // walked, and changing a dictionary during enumeration throws.
            foreach (KeyValuePair<GameObject, RigidBodyObservable> pair in _brakingAreaObservables.ToList())
                RemoveObservable(pair.Key, pair.Value);
            _brakingAreaObservables.Clear();
            _brakingAreaObservables = null;
            _vehicleObjectsInContact.Clear();
            _vehicleObjectsInContact = null;
        }
    }
}
