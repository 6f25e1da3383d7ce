/*
 * Tracks bus stops reported as BusStopStimulus entries and raises events as they come into range,
 * come near, drop out and are entered by the user vehicle. On each Update the sensor walks the
 * shared stimuli: stops within maxDistance join the detected list, and those also within
 * indicationDistance join the nearby list. ClearMissingBusStops then drops detected stops that are
 * no longer reported at all. GetNextBusStop picks a detected stop ahead of the vehicle and
 * subscribes to its collider trigger, which feeds OnBusStopEnter until the stop is removed. Every
 * stop resolves to the BusStopPassengersDescriptor on its source transform's grandparent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Perception.Stimulus;
using TellaDor.Services.Passengers;
using UnityEngine;
using VehicleDynamics;

namespace Perception.Sensor
{
    [Serializable]
    public class BusStopSensor : SensorBase
    {
        [Range(0.1f, 100f)]
        public float maxDistance = 100f;

        [Range(0.1f, 60f)]
        public float indicationDistance = 60f;

        [HideInInspector]
        public bool BusStopDetected
        {
            // Counts every stop within maxDistance, not only the nearby ones.
            get { return _busStopObservables.Count > 0; }
        }
        private IEnumerable<BusStopStimulus> EntitiesDetected { get; set; }

        public event Action<BusStopPassengersDescriptor> OnBusStopDetected;

        public event Action<BusStopPassengersDescriptor> OnBusStopMissing;

        public event Action<BusStopPassengersDescriptor> OnBusStopNearby;

        public event Action<BusStopPassengersDescriptor> OnBusStopEnter;

        /// <summary>
        /// Membership is matched by Source transform through ContainsSightStimulus.
        /// </summary>
        private List<BusStopStimulus> _busStopObservables;
        /// <summary>
        /// Membership is matched with List.Contains, which uses the stimulus object's own equality
        /// rather than its Source.
        /// </summary>
        private List<BusStopStimulus> _busStopNearby;
        /// <summary>
        /// Bus stop colliders whose trigger is currently subscribed, each held at most once.
        /// </summary>
        private List<GameObject> _busStopsSelected;
        private IVehicleService _vehicleService;

        public void Init(IEnumerable<BusStopStimulus> entitiesDetected, IVehicleService vehicleService)
        {
            _busStopObservables = new List<BusStopStimulus>();
            _busStopNearby = new List<BusStopStimulus>();
            _busStopsSelected = new List<GameObject>();
            EntitiesDetected = entitiesDetected;
            _vehicleService = vehicleService;
        }

        public override void Update()
        {
            if (!enabled)
                return;
            CheckEntities();
        }

        private void CheckEntities()
        {
            foreach (BusStopStimulus busStopStimulus in EntitiesDetected)
            {
                if (busStopStimulus.distance <= maxDistance)
                {
                    if (!ContainsSightStimulus(_busStopObservables, busStopStimulus))
                    {
                        AddBusStopDetected(busStopStimulus);
                    }
                    // The nearby check runs in the same pass as detection. With the default 60, a
                    // stop first seen at distance 40 raises OnBusStopDetected and then
                    // OnBusStopNearby, in that order.
                    if (busStopStimulus.distance <= indicationDistance && !_busStopNearby.Contains(busStopStimulus))
                    {
                        AddBusStopNearby(busStopStimulus);
                    }
                }
                else
                {
                    if (ContainsSightStimulus(_busStopObservables, busStopStimulus))
                    {
                        RemoveBusStopDetected(busStopStimulus);
                    }
                    // A stop leaves the nearby list only here, once it is beyond maxDistance as
                    // well as indicationDistance.
                    if (busStopStimulus.distance > indicationDistance && _busStopNearby.Contains(busStopStimulus))
                    {
                        RemoveBusStopNearby(busStopStimulus);
                    }
                }
            }
            ClearMissingBusStops();
        }

        private void ClearMissingBusStops()
        {
            if (_busStopObservables.Count < 1)
                return;
            // Walks backwards because RemoveBusStopDetected removes the current entry from this
            // same list.
            for (int i = _busStopObservables.Count - 1; i >= 0; i--)
            {
                if (ContainsSightStimulus(EntitiesDetected, _busStopObservables[i]))
                    continue;
                RemoveBusStopDetected(_busStopObservables[i]);
            }
        }

        /// <summary>
        /// Two stimuli match when their Source transforms are equal, whatever their distances.
        /// </summary>
        bool ContainsSightStimulus(IEnumerable<BusStopStimulus> source, BusStopStimulus value)
        {
            foreach (BusStopStimulus x in source)
            {
                if ((x.Source as Transform).Equals(value.Source as Transform))
                    return true;
            }
            return false;
        }

        private void RemoveBusStopNearby(BusStopStimulus busStopStimulus)
        {
            _busStopNearby.Remove(busStopStimulus);
        }

        private void AddBusStopNearby(BusStopStimulus busStopStimulus)
        {
            _busStopNearby.Add(busStopStimulus);
            if (ObjectUtil.IsNotNull(OnBusStopNearby))
            {
                OnBusStopNearby((busStopStimulus.Source as Transform).parent.parent.GetComponent<BusStopPassengersDescriptor>());
            }
        }

        private void RemoveBusStopDetected(BusStopStimulus busStopStimulus)
        {
            _busStopObservables.Remove(busStopStimulus);
            BusStopPassengersDescriptor busStopPassengersDescriptor = (busStopStimulus.Source as Transform).parent.parent.GetComponent<BusStopPassengersDescriptor>();
            // Unsubscribes the trigger if GetNextBusStop had selected this stop, so no enter event
            // arrives after OnBusStopMissing.
            UnsubscribeToBusStopTrigger(busStopPassengersDescriptor.busStopCollider.gameObject);
            if (ObjectUtil.IsNotNull(OnBusStopMissing))
            {
                OnBusStopMissing(busStopPassengersDescriptor);
            }
        }

        private void AddBusStopDetected(BusStopStimulus busStopStimulus)
        {
            _busStopObservables.Add(busStopStimulus);
            if (ObjectUtil.IsNotNull(OnBusStopDetected))
            {
                OnBusStopDetected((busStopStimulus.Source as Transform).parent.parent.GetComponent<BusStopPassengersDescriptor>());
            }
        }

        public BusStopPassengersDescriptor GetNextBusStop()
        {
            if (ObjectUtil.IsNull(_busStopObservables))
                return null;
            
            // Sorted nearest first, so the closest stop that faces the vehicle's direction is
            // chosen.
            BusStopStimulus[] busStops = _busStopObservables.OrderBy(x => (double) x.distance).ToArray();
            for (int i = 0; i < busStops.Length; i++)
            {
                // The dot product of two unit vectors is the cosine of the angle between them. A
                // stop facing 60° off the vehicle's heading gives 0.5 and qualifies, one at 120°
                // gives -0.5 and is skipped, and exactly 90° gives 0 and is also skipped.
                if (!(Vector3.Dot((busStops[i].Source as Transform).parent.parent.GetComponent<BusStopPassengersDescriptor>().Direction.forward.normalized, _vehicleService.MainVehicle.Dynamics.VehicleTransform.Forward.normalized) > 0.0))
                    continue;
                BusStopPassengersDescriptor busStopPassengersDescriptor = (busStops[i].Source as Transform).parent.parent.GetComponent<BusStopPassengersDescriptor>();
                // Repeated calls may try to subscribe again, but the selected list keeps one
                // subscription per collider.
                SubscribeToBusStopTrigger(busStopPassengersDescriptor.busStopCollider.gameObject);
                return busStopPassengersDescriptor;
            }
            // Returns null when no detected stop faces forward, which includes the case where no
            // stops are detected.
            return null;
        }

        private void SubscribeToBusStopTrigger(GameObject busStopCollider)
        {
            if (_busStopsSelected.Contains(busStopCollider))
                return;
            _busStopsSelected.Add(busStopCollider);
            busStopCollider.GetComponent<RigidBodyObservable>().OnTriggerEnterObserver +=
                OnBusStopEnterObserver;
        }

        private void UnsubscribeToBusStopTrigger(GameObject busStopCollider)
        {
            if (!_busStopsSelected.Contains(busStopCollider))
                return;
            _busStopsSelected.Remove(busStopCollider);
            busStopCollider.GetComponent<RigidBodyObservable>().OnTriggerEnterObserver -=
                OnBusStopEnterObserver;
        }
        
        void OnBusStopEnterObserver(Collider col, GameObject self)
        {
            // Only colliders on the user-vehicle layer count. The self argument is the bus stop
            // collider, and its grandparent holds the descriptor.
            if(col.gameObject.layer != LayerMask.NameToLayer("P_UserVehicle"))
                return;
            if (ObjectUtil.IsNotNull(OnBusStopEnter))
                OnBusStopEnter(self.transform.parent.parent.GetComponent<BusStopPassengersDescriptor>());
        }

        public override void FinalizeInScene()
        {
            _busStopObservables.Clear();
            _busStopObservables = null;
            _busStopNearby.Clear();
            _busStopNearby = null;
        }
    }
}
