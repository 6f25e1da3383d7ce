using System;
using System.Collections.Generic;
using System.Linq;
using Perception.Sensor;
using Perception.Stimulus;
using TellaDor.Services;
using TellaDor.Services.Passengers;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace Perception
{
    /// <summary>
    /// The perception piece of a user vehicle. It reads what the vehicle's ConsciousnessController has perceived
    /// (road, priority signals, traffic vehicles, reserved nodes, sight entities) and the bus stop sensor, and runs
    /// the blind spot and parking sensors itself with ray casts from the sensor points placed on the prefab (the parking
    /// sensor works in reverse, slowly). With a
    /// consciousness it perceives the bus stops in its bus stop sensor's range (their areas, tagged BusStop), for the
    /// sensor to tell which one is ahead. With a consciousness it also perceives the priority signals that the traffic
    /// service tells at the end of the vehicle's lane (its stop and its traffic light, with the light's colour), while
    /// the vehicle is on that lane or its connectors: a signal crossed is being done, then finished. With a consciousness
    /// it perceives the tagged entities in its cone and braking area sensors' range (their closest distance, visible when
    /// ahead): the cone sensor tells a cone touched, and the braking area sensor's escape lane under the wheels is an
    /// emergency area. The traffic vehicle that the traffic service finds behind on the lane is a stimulus, which tells an
    /// emergency vehicle behind.
    /// </summary>
    public class VehiclePerceptionController : MonoBehaviour, IVehiclePerceptionController
    {
        [SerializeField]
        private bool roadSensorEnabled = true;
        [SerializeField]
        private bool prioritySensorEnabled = true;
        [SerializeField]
        private bool blindSpotSensorEnabled;
        [SerializeField]
        private bool parkingSensorEnabled;

        [Header("Blind spot sensor")]
        [SerializeField]
        private Transform[] leftBlindSpotPoints = new Transform[0];
        [SerializeField]
        private Transform[] rightBlindSpotPoints = new Transform[0];
        [SerializeField]
        private float blindSpotDistance = 3f;

        [Header("Parking sensor")]
        [SerializeField]
        private Transform leftParkingPoint;
        [SerializeField]
        private Transform rightParkingPoint;
        [SerializeField, Tooltip("Distance below which the parking sensor warns, metres")]
        private float parkingSensorDistance = 3f;
        [SerializeField, Tooltip("Speed below which the parking sensor works, km/h")]
        private float parkingSensorMaxSpeed = 10f;

        [Header("Power lines")]
        [SerializeField]
        private LayerMask powerLineLayers;
        [SerializeField]
        private float powerLineCheckHeight = 15f;

        [Header("Bus stops")]
        [SerializeField]
        private BusStopSensor busStopSensor;

        [Header("Cones and braking areas")]
        [SerializeField]
        private ConeSensor coneSensor = new ConeSensor { maxDistance = 10f };
        [SerializeField]
        private BrakingAreaSensor brakingAreaSensor = new BrakingAreaSensor { maxDistance = 5f };

        private ConsciousnessController consciousness;
        private bool sensing;
        private bool onBrakingArea;
        private ITrafficService trafficService;
        private readonly Dictionary<object, PrioritySignalStimulus> watchedSignals = new Dictionary<object, PrioritySignalStimulus>();
        private Rigidbody vehicleRigidbody;
        private Collider vehicleBody;
        private IGearbox gearbox;
        private bool inEmergencyArea;

        public event Action<bool> OnEmergencyArea;
        public event Action<bool> OnParkingSensorActivated;
        public event Action<bool> OnExpansionJointSensorActivated;
        public event Action<BusStopPassengersDescriptor> OnBusStopDetected;
        public event Action<BusStopPassengersDescriptor> OnBusStopNearby;
        public event Action<BusStopPassengersDescriptor> OnBusStopEnter;
        public event Action<BusStopPassengersDescriptor> OnBusStopMissing;
        public event Action OnConeCollision;

        public bool IsRoadSensorEnabled { get { return roadSensorEnabled; } }
        public bool IsInCorrectLane { get; private set; } = true;
        public bool IsDrivingInOppositeDirection { get; private set; }
        public bool HasSteppedOnReservedNode { get; private set; }
        public bool HasSteppedOnPedestrianCrossing { get; private set; }

        public bool IsPrioritySensorEnabled { get { return prioritySensorEnabled; } }
        public bool HasStop { get; private set; }
        public PrioritySignalStimulus.IntersectionStatus CurrentStopStatus { get; private set; }
        public bool HasTrafficLight { get; private set; }
        public PrioritySignalStimulus.IntersectionStatus CurrentTrafficLightStatus { get; private set; }
        public TSTrafficLight.LightType TrafficLightColor { get; private set; }
        public bool HasEmergencyVehicleBehind { get; private set; }
        public float EmergencyVehicleDistance { get; private set; } = float.MaxValue;

        public bool IsBlindSpotSensorEnabled
        {
            get { return blindSpotSensorEnabled; }
            set { blindSpotSensorEnabled = value; }
        }
        public bool IsEntityInBlindSpot { get { return IsEntityInBlindSpotOnTheLeft || IsEntityInBlindSpotOnTheRight; } }
        public bool IsEntityInBlindSpotOnTheLeft { get; private set; }
        public bool IsEntityInBlindSpotOnTheRight { get; private set; }

        public bool IsParkingSensorEnabled
        {
            get { return parkingSensorEnabled; }
            set { parkingSensorEnabled = value; }
        }
        public bool IsParkingSensorActivated { get; private set; }
        public bool IsEntityInParkingSensor { get; private set; }
        public float DistanceDetectedInParkingSensor { get { return Mathf.Min(LeftDistanceDetectedInParkingSensor, RightDistanceDetectedInParkingSensor); } }
        public float LeftDistanceDetectedInParkingSensor { get; private set; } = float.MaxValue;
        public float RightDistanceDetectedInParkingSensor { get; private set; } = float.MaxValue;
        /// <summary>Which side's sensor is nearer: -1 the left, 1 the right, 0 both alike.</summary>
        public float ParkingSensorDistanceComparer
        {
            get { return Mathf.Approximately(LeftDistanceDetectedInParkingSensor, RightDistanceDetectedInParkingSensor) ? 0f : LeftDistanceDetectedInParkingSensor < RightDistanceDetectedInParkingSensor ? -1f : 1f; }
        }

        public bool HasBusStopEntities
        {
            get { return consciousness != null && consciousness.GetBusStopStimuli().Any(); }
        }

        public BusStopPassengersDescriptor GetNextBusStopEntity
        {
            get { return busStopSensor != null ? busStopSensor.GetNextBusStop() : null; }
        }

        public bool HasPowerLineEntities
        {
            get
            {
                // Overhead lines: anything of the power line layers straight above the vehicle.
                return powerLineLayers.value != 0 &&
                       Physics.Raycast(transform.position, Vector3.up, powerLineCheckHeight, powerLineLayers.value);
            }
        }

        private void Awake()
        {
            consciousness = GetComponentInChildren<ConsciousnessController>(true);
            vehicleRigidbody = GetComponentInParent<Rigidbody>();

            if (busStopSensor != null)
            {
                busStopSensor.OnBusStopDetected += d => Raise(OnBusStopDetected, d);
                busStopSensor.OnBusStopNearby += d => Raise(OnBusStopNearby, d);
                busStopSensor.OnBusStopEnter += d => Raise(OnBusStopEnter, d);
                busStopSensor.OnBusStopMissing += d => Raise(OnBusStopMissing, d);
            }

            coneSensor.ConeCollision += () => OnConeCollision?.Invoke();
            brakingAreaSensor.OnVehicleDecelerating += decelerating => onBrakingArea = decelerating;
        }

        [Inject]
        private void InitBusStopSensor(IVehicleService vehicleService)
        {
            var mind = GetComponentInChildren<ConsciousnessController>(true);
            if (mind == null)
            {
                return;
            }

            mind.Init();
            busStopSensor.Init(mind.GetBusStopStimuli(), vehicleService);
            coneSensor.Init(mind.GetSightStimuli());
            brakingAreaSensor.Init(mind.GetSightStimuli(), vehicleService);
            sensing = true;
        }

        [Inject]
        private void InitPrioritySensor([InjectOptional] ITrafficService traffic)
        {
            trafficService = traffic;
            if (trafficService == null)
            {
                return;
            }

            trafficService.StopWatched += OnStopWatched;
            trafficService.StopCrossed += OnSignalCrossed;
            trafficService.StopFinished += OnSignalFinished;
            trafficService.TrafficLightWatched += OnTrafficLightWatched;
            trafficService.TrafficLightCrossed += OnSignalCrossed;
            trafficService.TrafficLightFinished += OnSignalFinished;
            trafficService.NewNodeReached += ForgetSignalsBehind;
            trafficService.VehicleBehind += OnVehicleBehind;
        }

        private void Update()
        {
            if (sensing)
            {
                PerceiveBusStops();
                busStopSensor.Update();
                PerceiveEntities();
                coneSensor.Update();
                brakingAreaSensor.Update();
            }

            if (consciousness != null)
            {
                if (roadSensorEnabled) UpdateRoad();
                PerceiveSignals();
                if (prioritySensorEnabled) UpdatePriority();
                UpdateEmergencyVehicles();
            }

            UpdateBlindSpot();
            UpdateParkingSensor();
        }

        /// <summary>Each bus stop area in the sensor's range is a stimulus of its distance to the vehicle.</summary>
        private void PerceiveBusStops()
        {
            foreach (var area in Physics.OverlapSphere(transform.position, busStopSensor.maxDistance, 1 << LayerMask.NameToLayer("P_Obstacle"), QueryTriggerInteraction.Collide))
            {
                var multiTag = area.GetComponent<MultiTag>();
                if (multiTag != null && multiTag.ContainsTag(Tags.BusStop))
                {
                    consciousness.RefreshStimulus(new BusStopStimulus(area.transform, Vector3.Distance(transform.position, area.transform.position)));
                }
            }
        }

        /// <summary>Each tagged entity in the range of the cone and braking area sensors is a sight stimulus of its
        /// closest distance to the vehicle (to its body, whose ends a long vehicle has metres from its middle), visible
        /// when it is ahead.</summary>
        private void PerceiveEntities()
        {
            var position = transform.position;
            if (vehicleBody == null)
            {
                var vehicle = GetComponentInParent<Rigidbody>();
                vehicleBody = vehicle != null ? vehicle.GetComponent<Collider>() : null;
            }

            var reach = vehicleBody != null ? vehicleBody.bounds.extents.magnitude : 0f;
            foreach (var entity in Physics.OverlapSphere(position, Mathf.Max(coneSensor.maxDistance, brakingAreaSensor.maxDistance) + reach))
            {
                if (entity.GetComponentInParent<MultiTag>() != null && !entity.transform.IsChildOf(transform.root))
                {
                    var closest = entity.ClosestPoint(position);
                    var from = vehicleBody != null ? vehicleBody.ClosestPoint(closest) : position;
                    consciousness.RefreshStimulus(new SightStimulus(entity.transform, Vector3.Distance(from, closest), Vector3.Dot(transform.forward, closest - position) >= 0f));
                }
            }
        }

        /// <summary>The vehicle's wheels went onto or off an expansion joint (called by the bridge triggers).</summary>
        public void SetExpansionJoint(bool onJoint)
        {
            if (OnExpansionJointSensorActivated != null) OnExpansionJointSensorActivated(onJoint);
        }

        /// <summary>The traffic vehicle that the traffic service finds behind on the lane, as it tells each second.</summary>
        private void OnVehicleBehind(VehicleAroundEventsArg behind)
        {
            consciousness?.RefreshStimulus(new TrafficVehicleStimulus(behind.Point, behind.Vehicle.VehicleType, behind.Distance, behind.IsEmergencyCar, 2f));
        }

        private void OnStopWatched(TSPoints stop)
        {
            consciousness?.RemoveStimulusBySource(StimulusBase.Type.Traffic_Signal, stop);
            watchedSignals[stop] = new PrioritySignalStimulus(stop, PrioritySignalStimulus.SignalType.Stop);
        }

        private void OnTrafficLightWatched(TSTrafficLight light)
        {
            consciousness?.RemoveStimulusBySource(StimulusBase.Type.Traffic_Signal, light);
            watchedSignals[light] = new PrioritySignalStimulus(light, PrioritySignalStimulus.SignalType.TrafficLight);
        }

        private void OnSignalCrossed(object signal)
        {
            SetSignalStatus(signal, PrioritySignalStimulus.IntersectionStatus.Doing);
        }

        private void OnSignalFinished(object signal)
        {
            SetSignalStatus(signal, PrioritySignalStimulus.IntersectionStatus.Finished);
        }

        private void SetSignalStatus(object signal, PrioritySignalStimulus.IntersectionStatus status)
        {
            PrioritySignalStimulus watched;
            if (watchedSignals.TryGetValue(StopOf(signal), out watched) && status > watched.Status)
            {
                watched.Status = status;
            }
        }

        /// <summary>A stop is watched as its connector's first point; the traffic service tells it crossed and finished
        /// with the later points of the connector the vehicle is on.</summary>
        private object StopOf(object signal)
        {
            var point = signal as TSPoints;
            var connector = point != null ? trafficService.CurrentLaneInfo().Connector : null;
            return connector != null && connector.points.Contains(point) ? connector.points[0] : signal;
        }

        /// <summary>A signal is watched while the vehicle is on the lane it rules (the lane's light, a stop at the start
        /// of one of the lane's connectors).</summary>
        private void ForgetSignalsBehind(LaneInfo laneInfo)
        {
            TSLaneInfo lane = laneInfo.Lane;
            foreach (var signal in watchedSignals.Keys.ToList())
            {
                bool onItsLane = signal is TSTrafficLight
                    ? lane.trafficLight == (TSTrafficLight)signal
                    : lane.connectors.Any(c => c.points.Length > 0 && c.points[0] == signal);
                if (!onItsLane) watchedSignals.Remove(signal);
            }
        }

        /// <summary>The watched signals are refreshed in the consciousness each frame, the lights with their colour.</summary>
        private void PerceiveSignals()
        {
            foreach (var watched in watchedSignals.Values)
            {
                var light = watched.Source as TSTrafficLight;
                if (light != null) watched.LightColor = light.CurrentLight;
                var stimulus = new PrioritySignalStimulus(watched.Source, watched.signalType) { Status = watched.Status, LightColor = watched.LightColor };
                consciousness.RefreshStimulus(stimulus);
            }
        }

        private void UpdateRoad()
        {
            RoadStimulus road = consciousness.GetTrafficRoadStimuli().LastOrDefault();
            IsInCorrectLane = road == null || road.IsCorrectLane;
            IsDrivingInOppositeDirection = road != null && road.IsOppositeDirection;

            var nodes = consciousness.GetTrafficNodeStimuli().ToList();
            HasSteppedOnReservedNode = nodes.Any(n => !n.PedestrianNode);
            HasSteppedOnPedestrianCrossing = nodes.Any(n => n.PedestrianNode);
        }

        private void UpdatePriority()
        {
            PrioritySignalStimulus stop = null;
            PrioritySignalStimulus light = null;
            foreach (var signal in consciousness.GetTrafficSignalStimuli())
            {
                if (signal.signalType == PrioritySignalStimulus.SignalType.TrafficLight) light = signal;
                else stop = signal;
            }

            HasStop = stop != null;
            if (HasStop) CurrentStopStatus = stop.Status;
            HasTrafficLight = light != null;
            if (HasTrafficLight)
            {
                CurrentTrafficLightStatus = light.Status;
                TrafficLightColor = light.LightColor;
            }
        }

        private void UpdateEmergencyVehicles()
        {
            float distance = float.MaxValue;
            foreach (var vehicle in consciousness.GetTrafficVehicleStimuli())
            {
                if (vehicle.IsEmergency && vehicle.Distance < distance) distance = vehicle.Distance;
            }

            HasEmergencyVehicleBehind = distance < float.MaxValue;
            EmergencyVehicleDistance = distance;

            bool inArea = onBrakingArea;
            if (inArea != inEmergencyArea)
            {
                inEmergencyArea = inArea;
                if (OnEmergencyArea != null) OnEmergencyArea(inArea);
            }
        }

        private void UpdateBlindSpot()
        {
            IsEntityInBlindSpotOnTheLeft = blindSpotSensorEnabled && AnyHit(leftBlindSpotPoints, -transform.right);
            IsEntityInBlindSpotOnTheRight = blindSpotSensorEnabled && AnyHit(rightBlindSpotPoints, transform.right);
        }

        private bool AnyHit(Transform[] points, Vector3 direction)
        {
            foreach (var point in points)
            {
                if (point != null && Physics.Raycast(point.position, direction, blindSpotDistance)) return true;
            }
            return false;
        }

        private void UpdateParkingSensor()
        {
            // The vehicle's body, found once the perception is parented under it (at Awake it is not yet).
            if (vehicleRigidbody == null) vehicleRigidbody = GetComponentInParent<Rigidbody>();
            float speedKmh = vehicleRigidbody != null ? vehicleRigidbody.velocity.magnitude * 3.6f : 0f;
            if (gearbox == null && GetComponentInParent<VehicleDynamics.ComponentBasedModel.ConfigurableVehicle>() != null)
            {
                gearbox = GetComponentInParent<VehicleDynamics.ComponentBasedModel.ConfigurableVehicle>().GetInteriorComponent<IGearbox>();
            }

            bool active = parkingSensorEnabled && gearbox != null && gearbox.Gear() < 0 && speedKmh <= parkingSensorMaxSpeed;

            LeftDistanceDetectedInParkingSensor = active ? Distance(leftParkingPoint) : float.MaxValue;
            RightDistanceDetectedInParkingSensor = active ? Distance(rightParkingPoint) : float.MaxValue;
            IsEntityInParkingSensor = DistanceDetectedInParkingSensor <= parkingSensorDistance;

            if (active != IsParkingSensorActivated)
            {
                IsParkingSensorActivated = active;
                if (OnParkingSensorActivated != null) OnParkingSensorActivated(active);
            }
        }

        private float Distance(Transform point)
        {
            RaycastHit hit;
            if (point != null && Physics.Raycast(point.position, point.forward, out hit, parkingSensorDistance))
                return hit.distance;
            return float.MaxValue;
        }

        public bool HasEntitiesOfTypesAround(List<Tags> tags, Vector3 origin, float forwardDistance, float lateralDistance, float backwardDistance)
        {
            if (consciousness == null) return false;

            foreach (var stimulus in consciousness.GetSightStimuli())
            {
                if (stimulus.multiTag == null || !tags.Any(stimulus.multiTag.ContainsTag)) continue;

                Vector3 local = transform.InverseTransformDirection(stimulus.multiTag.transform.position - origin);
                if (local.z <= forwardDistance && local.z >= -backwardDistance && Mathf.Abs(local.x) <= lateralDistance)
                    return true;
            }
            return false;
        }

        private void OnDestroy()
        {
            if (trafficService == null)
            {
                return;
            }

            trafficService.StopWatched -= OnStopWatched;
            trafficService.StopCrossed -= OnSignalCrossed;
            trafficService.StopFinished -= OnSignalFinished;
            trafficService.TrafficLightWatched -= OnTrafficLightWatched;
            trafficService.TrafficLightCrossed -= OnSignalCrossed;
            trafficService.TrafficLightFinished -= OnSignalFinished;
            trafficService.NewNodeReached -= ForgetSignalsBehind;
            trafficService.VehicleBehind -= OnVehicleBehind;
        }

        private static void Raise(Action<BusStopPassengersDescriptor> handler, BusStopPassengersDescriptor descriptor)
        {
            if (handler != null) handler(descriptor);
        }
    }
}
