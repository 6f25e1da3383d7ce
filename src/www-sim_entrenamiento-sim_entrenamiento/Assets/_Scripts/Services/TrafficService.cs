/*
 * Runs the AI traffic for a scene of a driving simulator. InitializeInScene reads the scenery's
 * traffic setting and attaches collider bounds, the spawner and a player finder to the user's
 * vehicle. It then pairs the traffic lights and pre-creates a pool of traffic vehicles through a
 * factory, and marks the service ready once the spawner has that pool. Lane events from the player
 * finder are turned into this class's lane, stop and traffic-light events, and a coroutine reports
 * the nearest traffic car behind the user. On-demand spawns (broken car, accident, crossing
 * entity, emergency vehicle, train) walk lane points ahead of or behind the user to choose a pose,
 * and creation callbacks then apply that pose. Light states go to the server in simulation mode,
 * and the server relays them to connections that requested them; otherwise lights are disabled
 * locally and a request is sent.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using VehiclePhysics;
using VehicleFactory;
using TellaDor.Configuration;
using TellaDor.Services.Network;
using UnityEngine.Networking;
using TellaDor.Services.Network.Messages;
using TellaDor.Graphics;
using TellaDor.SimulatorModes;
using TellaDor.Services.SceneryService;

namespace TellaDor.Services
{
    public partial class TrafficService : MonoService, ITrafficService, ISceneService, IService
    {
        /// <summary>
        /// Carries traffic-light sync messages and error reports. Handlers are registered in
        /// NetTrafficLightsInit and the client handler is removed again in NetDispose.
        /// </summary>
        [Inject]
        private INetworkMessageService netService;
        /// <summary>
        /// Handle from registering the client TRAFFICLIGHT_INFO handler; NetDispose needs it to
        /// unregister that handler.
        /// </summary>
        private NetworkMessageID trafficLightMessage;
        /// <summary>
        /// Connections that sent TRAFFICLIGHT_REQUEST. A repeated request adds the same connection
        /// again, but BroadcastTrafficLight intersects with the server's connections, and Intersect
        /// yields distinct elements, so each client still gets one copy per message.
        /// </summary>
        private List<NetworkConnection> connections = new List<NetworkConnection>();


        /// <summary>
        /// Taken from the scenery data in InitializeInScene. Its Amount is the target car count:
        /// CalculateTotalCars sizes the pool from it, and both SetTrafficIntensity overloads
        /// recompute it.
        /// </summary>
        protected SMKTrafficSpawner _trafficSpawner;
        [Inject]
        protected IVehicleService _vehicleService;

        [Inject]
        private IGlobalSceneryService _globalSceneryService;
        [Inject]
        private ISceneryService _sceneryService;
        [Inject]
        private VehicleFactory.ITrafficVehicleFactoryService _trafficVehicleFactoryService;
        [Inject]
        private DiContainer _container;
        [Inject]
        protected ColliderFactory _encapsuleColliderFactory;
        [Inject]
        protected PlayerFinderFactory _playerFinderFactory;
        [Inject]
        private IGameObjectCreationService _gameObjectCreationService;
        [Inject]
        private IContextService _contextService;
        [Inject]
        private ISimulatorModes simMode;
        [Inject]
        private IInputService _inputService;
        [Inject]
        private IConfiguration _configuration;

        private DeformableSurfaceTraffic _deformableSurfaceTraffic;

        /// <summary>
        /// SetTrafficIntensity does not store the value itself. When TrafficIntensityLocked refuses
        /// a change, this field has still been overwritten by the TrafficIntensity setter.
        /// </summary>
        private float _trafficIntensity;

        private static readonly string logTag = "TrafficService";

        /// <summary>
        /// Pool of pre-created traffic vehicles, kept inactive and parented under _carsContainer.
        /// FinalizeInScene destroys them and sets the list to null, and InitializeInScene creates a
        /// new list if needed.
        /// </summary>
        private List<GameObject> _trafficVehicles = new List<GameObject>();

        /// <summary>
        /// Tracks which lane, point and connector the user's vehicle is on (laneFound, pointFound,
        /// connectorFound). Every lane-walking helper below starts from those indices, so they must
        /// not run before SetVehicleComponents has created it.
        /// </summary>
        protected SMKTrafficPlayerFinder _playerFinder;

        /// <summary>
        /// Taken from the player finder's own GameObject. SetVehicleComponents adds the colliders
        /// of the user's vehicle and trailers to its Bodies, and its Id tells the user's
        /// reservations apart from other cars'.
        /// </summary>
        protected SMKPlayerReservePoints _playerReservePoints;

        /// <summary>
        /// The spawner's lane network. Every lane, connector and point index in the finder's event
        /// args and in the walking helpers indexes into its lanes array.
        /// </summary>
        private TSMainManager _trafficNetworkManager;

        private GameObject _carsContainer;

        private GameObject _spawnedEntitiesContainer;

        /// <summary>
        /// Expected pool size from CalculateTotalCars. Vehicle creation is asynchronous, so
        /// OnVehicleCreated compares the pool count with this value to detect the last arrival.
        /// </summary>
        private int _totalcars;

        /// <summary>
        /// Car count per vehicle id. It is rebuilt on each CalculateTotalCars call and read back by
        /// CreateTrafficVehicles.
        /// </summary>
        private Dictionary<TrafficVehicleInfo.Id, int> _maxVehiclePerType;

        /// <summary>
        /// Every LogicTrafficLight found by InitializeTrafficLights. Light sync, ApplyLight,
        /// InitClientSide and train spawns all read it, so it must be filled before NetInitialize
        /// runs.
        /// </summary>
        private LogicTrafficLight[] _TrafficLightList;

        /// <summary>
        /// Point and lane (next field) for the next emergency vehicle. SpawnVehicleByDistance
        /// writes them together with _targetposition and _targetrotation, and OnEmergencySpawn
        /// reads them when the factory callback arrives.
        /// </summary>
        private int? _pointindex;

        private int? _laneindex;

        /// <summary>
        /// Dynamics of the vehicle last reported ready by the vehicle service.
        /// CalculateVehicleLength measures from the main vehicle's position to this one's position.
        /// </summary>
        private IVehicle _lastVehicleQuery;

        /// <summary>
        /// One shared instance, refilled on every lane update. Subscribers to NewNodeReached and
        /// UpdatedLaneInfo, and callers of CurrentLaneInfo, all hold this same reference and see
        /// later changes.
        /// </summary>
        private LaneInfo _currentLaneInfo = new LaneInfo();

        /// <summary>
        /// Spawns that check it refuse, with SendError, when the user's vehicle is farther than
        /// this from its tracked lane point (CurrentDistanceToPoint).
        /// </summary>
        private float _spawnDistanceMargin = 36f;

        private TrafficSetting _trafficSetting;

        private LevelCrossingDescriptor[] _levelCrossings;

        /// <summary>
        /// Creates the dictionary that maps a prefab name to the pose its next instance receives.
        /// Entries are overwritten on each spawn request and are never removed.
        /// </summary>
        public TrafficService()
        {
            _netSpawningObjects = new Dictionary<string, TargetTransform>();
        }

        /// <summary>
        /// Null until InitializeInScene has taken the spawner from the scenery data.
        /// </summary>
        public SMKTrafficSpawner TrafficSpawner
        {
            get
            {
                return _trafficSpawner;
            }
        }

        /// <summary>
        /// Replacing the finder does not move the handlers attached in SetVehicleComponents; they
        /// stay on the finder that was current at that time.
        /// </summary>
        public SMKTrafficPlayerFinder PlayerFinder
        {
            get
            {
                return _playerFinder;
            }

            set
            {
                _playerFinder = value;
            }
        }

        public VehicleFactory.ITrafficVehicleFactoryService FactoryService
        {
            get
            {
                return _trafficVehicleFactoryService;
            }

            set
            {
                _trafficVehicleFactoryService = value;
            }
        }

        public float TrafficIntensity
        {
            get
            {
                return _trafficIntensity;
            }

            // The assignment inside the argument stores the field first, then
            // SetTrafficIntensity(float) applies the same value.
            set
            {
                SetTrafficIntensity(_trafficIntensity = value);
            }
        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        public event Action<TSLaneInfo> OnUserLaneChange;
        public event Action<TSLaneInfo, int> OnUserStopSpot;
        public event Action<TSLaneInfo, int> OnUserStopNextNodeEnter;
        public event Action<TSTrafficLight, int> OnUserTrafficLightEnter;
        public event Action<TSTrafficLight, int> OnUSerTrafficLightNextNodeEnter;
        public event Action<TSLaneInfo, int> OnReservedNodeStep;
        public event Action<TSLaneInfo, int> OnUserYieldSpot;
        public event Action<TSLaneInfo, int> OnUserYieldNextNodeEnter;
        /// <summary>
        /// These events are raised from OnPointChanged and the reserve-points handlers, and each
        /// one only fires when it has a subscriber.
        /// </summary>
        public event Action<TSPoints> PlacedInPriorityNode;
        public event Action<TSPoints> StopWatched;
        public event Action<TSPoints> StopCrossed;
        public event Action<TSPoints> StopFinished;
        public event Action<TSTrafficLight> TrafficLightWatched;
        public event Action<TSTrafficLight> TrafficLightCrossed;
        public event Action<TSTrafficLight> TrafficLightFinished;
        public event Action<LaneInfo> NewNodeReached;
        public event Action<LaneInfo> UpdatedLaneInfo;

        /// <summary>
        /// Traffic-light handlers are registered first, then the input bindings through InitInput.
        /// </summary>
        private void NetInitialize()
        {
            NetTrafficLightsInit();
            InitInput();
        }

        /// <summary>
        /// StopAllCoroutines also ends SyncLights and FindVehicleBehind, so light sync and the
        /// behind-vehicle scan stop here.
        /// </summary>
        public void NetDispose()
        {
            DisposeInput();
            StopAllCoroutines();
            netService.UnRegisterClientMessageHandler(trafficLightMessage);
        }

        /// <summary>
        /// Runs only when something listens to UpdatedLaneInfo, so the shared lane info is not
        /// refreshed otherwise. A Connector of -1 means the user is on the lane itself, so
        /// Connector is set to null.
        /// </summary>
        protected void OnLaneInfoForcedUpdating(LaneChangedEventArgs obj)
        {
            if (UpdatedLaneInfo != null)
            {
                _currentLaneInfo.Id = obj.Lane;
                _currentLaneInfo.Lane = _trafficNetworkManager.lanes[obj.Lane];
                _currentLaneInfo.LaneDirection = obj.LaneDirection;
                _currentLaneInfo.AllowedVehicleTypes = GetVehicleTypesFromLaneInfo(_currentLaneInfo.Lane);
                _currentLaneInfo.Connector = obj.Connector != -1 ? _trafficNetworkManager.lanes[obj.Lane].connectors[obj.Connector] : null;
                UpdatedLaneInfo(_currentLaneInfo);
            }
        }

        /// <summary>
        /// Yield connector notifications are accepted but produce no event.
        /// </summary>
        private void OnYieldConnectorFound(object sender, YieldConnectorEventArgs yieldConnectorEventArgs)
        {
        }

        protected void OnTrafficLightFound(object sender, TrafficLightEventArgs trafficLightEventArgs)
        {
            if (TrafficLightWatched != null)
            {
                TrafficLightWatched(trafficLightEventArgs.TrafficLight);
            }
        }

        protected void OnStopConnectorFound(object sender, StopConnectorEventArgs stopConnectorEventArgs)
        {
            if (StopWatched != null)
            {
                StopWatched(stopConnectorEventArgs.Point);
            }
        }


        /// <summary>
        /// Handles each point change the player finder reports. It resolves the new point,
        /// refreshes the shared lane info and raises NewNodeReached. It then handles entering a
        /// point that another car has reserved. On a connector, it raises traffic-light and stop
        /// events according to where along the connector the user is.
        /// </summary>
        protected void OnPointChanged(object sender, LaneChangedEventArgs laneChangedEventArgs)
        {
            // A Connector of -1 means Point indexes the lane's points; any other value means it
            // indexes that connector's points.
            TSPoints __point = laneChangedEventArgs.Connector != -1 ? _trafficNetworkManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].points[laneChangedEventArgs.Point] : _trafficNetworkManager.lanes[laneChangedEventArgs.Lane].points[laneChangedEventArgs.Point];

            TSLaneConnector __previousConnector = (laneChangedEventArgs.PreviousConnector != -1) ? _trafficNetworkManager.lanes[laneChangedEventArgs.PreviousLane].connectors[laneChangedEventArgs.PreviousConnector] : null;
            _currentLaneInfo.Id = laneChangedEventArgs.Lane;
            _currentLaneInfo.Lane = _trafficNetworkManager.lanes[laneChangedEventArgs.Lane];
            _currentLaneInfo.LaneDirection = laneChangedEventArgs.LaneDirection;
            _currentLaneInfo.AllowedVehicleTypes = GetVehicleTypesFromLaneInfo(_currentLaneInfo.Lane);
            _currentLaneInfo.Connector = laneChangedEventArgs.Connector != -1 ? _trafficNetworkManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector] : null;

            OnNewNodeReached(_currentLaneInfo);
            // The point is held by another car: the reservation id is non-zero, is not the user's
            // id, and a car is recorded. For example, moving from a connector with priority 1 onto
            // one with priority 2 raises PlacedInPriorityNode. AllowedReserveAfterPriority is set
            // even when no event fires.
            if (__point.reservationID != 0 && __point.reservationID != _playerReservePoints.Id && __point.carwhoReserved != null)
            {
                if (__previousConnector != null && _currentLaneInfo.Connector != null && PlacedInPriorityNode != null && _currentLaneInfo.Connector.priority > __previousConnector.priority)
                {
                    PlacedInPriorityNode(__point);
                }
                _playerReservePoints.AllowedReserveAfterPriority = true;
            }

            if (laneChangedEventArgs.Connector != -1)
            {
                if (_trafficNetworkManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].connectorReservedByTrafficLight)
                {
                    // Splits the connector in half. With 10 points, Length * 0.5 is 5, so points 0
                    // to 4 raise TrafficLightCrossed and points 5 to 9 raise TrafficLightFinished.
                    if (laneChangedEventArgs.Point < _trafficNetworkManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].points.Length * 0.5)
                    {
                        if (TrafficLightCrossed != null)
                        {
                            TrafficLightCrossed(_trafficNetworkManager.lanes[laneChangedEventArgs.Lane].trafficLight);
                        }
                    }
                    else
                    {
                        if (TrafficLightFinished != null)
                        {
                            TrafficLightFinished(_trafficNetworkManager.lanes[laneChangedEventArgs.Lane].trafficLight);
                        }
                    }
                }

                if (_trafficNetworkManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].userForcedStop)
                {
                    // Stop events fire only at point 1 and at the last point. On a two-point
                    // connector point 1 is also the last point, and only StopCrossed fires because
                    // that branch is tested first.
                    if (laneChangedEventArgs.Point == 1)
                    {
                        if (StopCrossed != null)
                        {
                            StopCrossed(_trafficNetworkManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].points[laneChangedEventArgs.Point]);
                        }
                    }
                    else if (_trafficNetworkManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].points.Length - 1 == laneChangedEventArgs.Point)
                    {
                        if (StopFinished != null)
                        {
                            StopFinished(_trafficNetworkManager.lanes[laneChangedEventArgs.Lane].connectors[laneChangedEventArgs.Connector].points[laneChangedEventArgs.Point]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs both from the vehicle service's OnCompletedSpawn and directly at the end of
        /// SetVehicleComponents. The null check covers spawns that complete before the finder
        /// exists.
        /// </summary>
        private void OnCompletedVehicleSpawned()
        {
            if (_playerFinder != null)
            {
                _playerFinder.Initialize(_trafficNetworkManager);
                _playerFinder.VehicleRespawn();
            }
        }

        private void OnVehicleReady()
        {
            // Cached so that CalculateVehicleLength can later measure against this vehicle's
            // position.
            _lastVehicleQuery = _vehicleService.LastVehicle.Dynamics;
        }

        /// <summary>
        /// Zenject calls [Inject] methods after field injection, so _vehicleService is already set
        /// when the subscriptions are made.
        /// </summary>
        [Inject]
        private void Inject()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _vehicleService.OnCompletedSpawn += OnCompletedVehicleSpawned;
        }

        /// <summary>
        /// Removes the subscriptions made in Inject and SetVehicleComponents and destroys the pool
        /// container, which takes the pooled vehicles parented under it along with it.
        /// </summary>
        private void OnDestroy()
        {
            Destroy(_carsContainer);

            _vehicleService.OnCompletedSpawn -= OnCompletedVehicleSpawned;

            if (_playerFinder != null)
            {
                _playerFinder.LaneChanged -= OnPointChanged;
                _playerFinder.ForcedLaneUpdating -= OnLaneInfoForcedUpdating;
            }
            if (_playerReservePoints != null)
            {
                _playerReservePoints.StopConnectorFound -= OnStopConnectorFound;
                _playerReservePoints.TrafficLightFound -= OnTrafficLightFound;
            }

            StopAllCoroutines();
        }


        /// <summary>
        /// With a total of zero no factory callback will ever arrive, so the spawner is initialised
        /// at once. Otherwise one creation is requested per car, and OnVehicleCreated initialises
        /// the spawner when the last one arrives.
        /// </summary>
        private void CreateTrafficVehicles()
        {
            _carsContainer = new GameObject("TrafficCarsContainer");

            _totalcars = CalculateTotalCars();

            if (_totalcars == 0)
            {
                InitSpawner();
                return;
            }

            for (int i = 0; i < _trafficSetting.VehiclesIds.Count; i++)
            {
                int _maxVehicles;
                // TryGetValue leaves 0 for an id with no entry, so that id requests no vehicles.
                _maxVehiclePerType.TryGetValue(_trafficSetting.VehiclesIds[i].Id, out _maxVehicles);
                for (int j = 0; j < _maxVehicles; j++)
                {
                    _trafficVehicleFactoryService.Create(_trafficSetting.VehiclesIds[i].Id, OnVehicleCreated);
                }
            }
        }

        /// <summary>
        /// Each new vehicle is hidden, parented under the container and added to the pool. The
        /// creation that brings the pool count up to _totalcars calls InitSpawner.
        /// </summary>
        private void OnVehicleCreated(GameObject vehicle)
        {
            vehicle.SetActive(false);
            vehicle.transform.parent = _carsContainer.transform;
            _trafficVehicles.Add(vehicle);

            TrafficParticleEmmiter _particleEmmiter = vehicle.GetComponentInChildren<TrafficParticleEmmiter>();
            if (_particleEmmiter != null)
            {
                _particleEmmiter.Initialize();
            }

            if (_totalcars == _trafficVehicles.Count)
            {
                InitSpawner();
            }
        }

        /// <summary>
        /// Floors each type's share of Amount. With Amount 40 and a proportion of 25, the type gets
        /// 10 cars. With Amount 10 and proportions 33, 33 and 34, the counts are 3, 3 and 3, so the
        /// total can be below Amount. Dictionary.Add throws if two entries share an Id.
        /// </summary>
        private int CalculateTotalCars()
        {
            _maxVehiclePerType = new Dictionary<TrafficVehicleInfo.Id, int>();
            int _result = 0;
            for (int i = 0; i < _trafficSetting.VehiclesIds.Count; i++)
            {
                int _max = Mathf.FloorToInt(_trafficSpawner.Amount * _trafficSetting.VehiclesIds[i].Proportion / 100f);
                _maxVehiclePerType.Add(_trafficSetting.VehiclesIds[i].Id, _max);
                _result += _max;
            }

            return _result;
        }

        /// <summary>
        /// The same simulation-mode test decides two things: whether the pool is created, and
        /// whether this instance sends light states or asks for them.
        /// </summary>
        private bool IsProductWithTraffic()
        {
            return simMode.IsSimulationMode();
        }

        /// <summary>
        /// Matches each logic light to the graphic light with the same ID; logic lights with no
        /// match are not given a graphic light. Dictionary.Add throws if two graphic lights share
        /// an ID. Every TSTrafficLight in the scene is initialised after that.
        /// </summary>
        private void InitializeTrafficLights()
        {
            _TrafficLightList = FindObjectsOfType<LogicTrafficLight>();
            GraphicTrafficLight[] graphicLanternList = FindObjectsOfType<GraphicTrafficLight>();
            Dictionary<int, GraphicTrafficLight> graphicLanternDictionary = new Dictionary<int, GraphicTrafficLight>();

            for (int i = 0; i < graphicLanternList.Length; ++i)
            {
                graphicLanternDictionary.Add(graphicLanternList[i].ID, graphicLanternList[i]);
            }

            GraphicTrafficLight _graph;

            for (int i = 0; i < _TrafficLightList.Length; ++i)
            {
                if (graphicLanternDictionary.TryGetValue(_TrafficLightList[i]._id, out _graph))
                {
                    _TrafficLightList[i].InitializeTrafficLight(_graph);
                }
            }

            TSTrafficLight[] _trafficlightlight = FindObjectsOfType<TSTrafficLight>();

            foreach (TSTrafficLight _tsTrafficLight in _trafficlightlight)
            {
                _tsTrafficLight.Initialize();
            }

            graphicLanternList = null;
            graphicLanternDictionary.Clear();
            graphicLanternDictionary = null;
        }

        /// <summary>
        /// The local lights are disabled and a request is sent, so the server adds this connection
        /// to its relay list. Light states then arrive through SetTrafficLight.
        /// </summary>
        private void InitClientSide()
        {
            foreach (LogicTrafficLight _TL in _TrafficLightList)
            {
                _TL.DisableTrafficLight();
            }
            netService.ClientSendMessageToServer(NetMessageType.TRAFFICLIGHT_REQUEST);
        }

        /// <summary>
        /// Hands the pool to the spawner, sets IsServiceReady and then raises OnServiceReady.
        /// SyncLights only sends once IsServiceReady is true.
        /// </summary>
        private void InitSpawner()
        {
            _trafficSpawner.initializeOnStart = false;

            _trafficSpawner.InitializeMe(_trafficVehicles);

            //load es asyn, necesita saber cuando no necesita cargar mas
            IsServiceReady = true;

            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        /// <summary>
        /// Builds a bounds collider around the user's vehicle and around each trailer and registers
        /// them as the reserve-points bodies. It then attaches the spawner and the player finder to
        /// the main vehicle, subscribes to their events, initialises the finder and starts the
        /// behind-vehicle scan. Replay mode skips this method.
        /// </summary>
        protected virtual void SetVehicleComponents()
        {
            EncapsulateColliderUtility _playervehicleBounds = _encapsuleColliderFactory.Create();

            _playerFinder = _playerFinderFactory.Create();

            _playerReservePoints = _playerFinder.gameObject.GetComponent<SMKPlayerReservePoints>();

            _playervehicleBounds.gameObject.transform.position = Vector3.zero;
            _playervehicleBounds.gameObject.transform.rotation = Quaternion.identity;

            _vehicleService.MainVehicle.AddChild(_playervehicleBounds.transform);

            VehicleBase _vehicleBase = _vehicleService.MainVehicle.GetComponentInVehicle<VehicleBase>();
            Quaternion rot = _vehicleBase.transform.rotation;
            // The rotation is reset to identity while the bounds are encapsulated and restored
            // afterwards. This way the collider fits the vehicle in its own orientation instead of
            // an axis-aligned box around a rotated vehicle, and the bounds object then takes the
            // restored rotation.
            _vehicleBase.transform.rotation = Quaternion.identity;

            _playervehicleBounds.AddChildBoundsCollider(_vehicleBase.gameObject, true);
            _playerReservePoints.Bodies.Add(_playervehicleBounds.GetComponent<Collider>());

            _vehicleBase.transform.rotation = rot;
            _playervehicleBounds.gameObject.transform.rotation = _vehicleBase.transform.rotation;

            for (int i = 0; i < _vehicleService.Trailers.Length; ++i)
            {
                EncapsulateColliderUtility _trailerBounds = _encapsuleColliderFactory.Create();

                _trailerBounds.gameObject.transform.position = Vector3.zero;
                _trailerBounds.gameObject.transform.rotation = Quaternion.identity;

                _vehicleService.Trailers[i].AddChild(_trailerBounds.transform);

                VPVehicleController _trailerBase = _vehicleService.Trailers[i].GetComponentInVehicle<VPVehicleController>();

                Quaternion trailerrot = _trailerBase.transform.rotation;
                _trailerBase.transform.rotation = Quaternion.identity;

                _trailerBounds.AddChildBoundsCollider(_trailerBase.gameObject, true);
                _playerReservePoints.Bodies.Add(_trailerBounds.GetComponent<Collider>());

                _trailerBase.transform.rotation = trailerrot;
                _trailerBounds.gameObject.transform.rotation = _trailerBase.transform.rotation;
            }
            // The spawner and the finder are put at the origin before being added as children of
            // the main vehicle.
            _trafficSpawner.transform.position = Vector3.zero;

            _vehicleService.MainVehicle.AddChild(_trafficSpawner.transform);

            _playerFinder.transform.position = Vector3.zero;

            _vehicleService.MainVehicle.AddChild(_playerFinder.transform);

            _playerFinder.LaneChanged += OnPointChanged;
            _playerFinder.ForcedLaneUpdating += OnLaneInfoForcedUpdating;

            _playerReservePoints.StopConnectorFound += OnStopConnectorFound;
            _playerReservePoints.TrafficLightFound += OnTrafficLightFound;
            // Initialises the new finder now instead of waiting for the vehicle service's next
            // OnCompletedSpawn event.
            OnCompletedVehicleSpawned();
            StartCoroutine(FindVehicleBehind());
        }

        /// <summary>
        /// Sends every light's state to the server every 0.1 s once the service is ready. syncEvery
        /// is 20% of the light count: with 25 lights it is 5, so the loop yields a frame after
        /// sends 5, 10, 15, 20 and 25. Lights whose greenLight is null are skipped and not counted.
        /// </summary>
        private IEnumerator SyncLights()
        {
            var waitTime = new WaitForSeconds(0.1f);
            var syncEvery = Convert.ToInt32(_TrafficLightList.Length * 0.2f);
            var i = 0;

            while (true)
            {
                if (IsServiceReady)
                {
                    i = 0;
                    for (var j = 0; j < _TrafficLightList.Length; ++j)
                    {
                        if (!ObjectUtil.IsNull(_TrafficLightList[j].greenLight))
                        {
                            // The current time and the barrier's local x rotation are truncated to
                            // whole numbers, so the receiving side gets whole seconds and whole
                            // degrees.
                            netService.ClientSendMessageToServer(NetMessageType.TRAFFICLIGHT_INFO,
                                new TrafficLightNetMessage(_TrafficLightList[j]._id, _TrafficLightList[j].LightOn(),
                                  (int)_TrafficLightList[j].currentTime, (int)_TrafficLightList[j].barrier.transform.localRotation.eulerAngles.x));
                          if (MathUtils.IsMultipleOf(++i, syncEvery)) yield return null;
                        }
                    }
                }
                yield return waitTime;
            }
        }

        /// <summary>
        /// Server side: records the connection that asked for traffic-light updates.
        /// </summary>
        private void AddToRequest(NetworkMessage netmsg)
        {
            connections.Add(netmsg.conn);
        }

        /// <summary>
        /// Server side: relays one light message to every recorded connection that is still in
        /// NetworkServer.connections and is connected. ElementAt re-runs the intersection for each
        /// index.
        /// </summary>
        private void BroadcastTrafficLight(NetworkMessage netmsg)
        {
            var _data = netmsg.ReadMessage<TrafficLightNetMessage>();
            var _clients = connections.Intersect(NetworkServer.connections);

            for (int i = 0; i < _clients.Count(); i++)
            {
                if (_clients.ElementAt(i).isConnected)
                {
                    netService.ServerSendMessageToClient(_clients.ElementAt(i), NetMessageType.TRAFFICLIGHT_INFO, _data);
                }
            }
            _clients = null;
        }

        /// <summary>
        /// The handler receives the base message type and casts it to TrafficLightNetMessage before
        /// applying it.
        /// </summary>
        private void SetTrafficLight(BaseNetMessage netmsg)
        {
            var msg = netmsg as TrafficLightNetMessage;
            ApplyLight(msg.trafficLightId, msg.lightOn, msg.timer, msg.rotX);
        }
        /// <summary>
        /// Applies the state to the first light with the matching id; FirstOrDefault returns null
        /// when no light has that id.
        /// </summary>
        private void ApplyLight(int trafficLightId, TSTrafficLight.LightType lightOn, int timer, int rotX)
        {
            _TrafficLightList.FirstOrDefault(tl => tl._id == trafficLightId).SetTrafficLightOn(lightOn, timer, rotX);
        }

        #region NetEvents

        /// <summary>
        /// Registers one client handler and two server handlers. The simulation instance then
        /// starts sending light states; any other instance disables its lights and asks the server
        /// for states.
        /// </summary>
        private void NetTrafficLightsInit()
        {
            trafficLightMessage = netService.RegisterClientMessageHandler<TrafficLightNetMessage>(NetMessageType.TRAFFICLIGHT_INFO, SetTrafficLight);
            netService.RegisterServerMessageHandler(NetMessageType.TRAFFICLIGHT_REQUEST, AddToRequest);
            netService.RegisterServerMessageHandler(NetMessageType.TRAFFICLIGHT_INFO, BroadcastTrafficLight);

            if (IsProductWithTraffic())
            {
                StartCoroutine(SyncLights());
            }
            else
            {
                InitClientSide();
            }
        }

        /// <summary>
        /// Reports a traffic error to the server. It is used when an intensity change is locked or
        /// when a spawn finds no valid pose.
        /// </summary>
        void SendError()
        {
            netService.ClientSendErrorMessage(NetError.TRAFFIC);
        }
        #endregion


        #region ITrafficService Implement
        public event Action<float> OnTrafficIntensityChanged;
        public event Action<TVehicleType> OnVehicledSpawned;
        public event Action OnCrossingEntityCleared;
        public event Action<TCrossingEntityType> OnCrossingEntitySpawned;
        public event Action OnTrafficCleared;
        public event Action OnSpawnAccident;
        public event Action OnSpawnBrokenCar;
        /// <summary>
        /// While true, SetTrafficIntensity(float) reports an error and leaves Amount unchanged.
        /// </summary>
        public bool TrafficIntensityLocked { get; set; }

        #region New Methods

        /// <summary>
        /// Order matters here. The vehicle components must exist before anything walks lanes.
        /// _TrafficLightList must be filled before NetInitialize, because InitClientSide iterates
        /// it. The pool is sized from the scenery Amount before SetTrafficIntensity() rescales
        /// Amount, so intensity only changes how many pooled cars the spawner uses afterwards.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _trafficSetting = _sceneryService.GetScenerySetting<TrafficSetting>();

            // FinalizeInScene sets the list to null, so a scene loaded afterwards needs a new one.
            if (_trafficVehicles == null) { _trafficVehicles = new List<GameObject>(); }

            _trafficSpawner = _globalSceneryService.SceneryData.trafficSpawner;

            _trafficSpawner.unusedCarsPosition = _globalSceneryService.SceneryData.unusedAssetsPosition;

            _trafficSpawner.Container = _container;

            _trafficNetworkManager = _trafficSpawner.manager;

            if (!simMode.IsReplayMode())
            {
                SetVehicleComponents();
            }

            InitializeTrafficLights();

            _spawnedEntitiesContainer = new GameObject("SpawnedEntitiesContainer");
            // With no traffic, or an Amount of 0, no vehicles are created and the service becomes
            // ready immediately.
            if (IsProductWithTraffic() && _trafficSpawner.Amount != 0)
            {
                CreateTrafficVehicles();
                SetTrafficIntensity();
            }
            else
            {
                InitSpawner();
            }

            _levelCrossings = FindObjectsOfType<LevelCrossingDescriptor>();
            trains = new List<GameObject>();
            lanesWithTrains = new List<int>();
            NetInitialize();
        }

        public void OnExerciseEndInScene()
        {
        }

        /// <summary>
        /// Unregisters networking and destroys the pooled vehicles, logging how many were still
        /// alive. Unity's null check is true for objects already destroyed, so those are skipped
        /// and left out of the count.
        /// </summary>
        public void FinalizeInScene()
        {
            NetDispose();
            int _destroyed = 0;
            int _total = _trafficVehicles.Count;
            for (int i = 0; i < _total; ++i)
            {
                if (_trafficVehicles[i] != null)
                {
                    Destroy(_trafficVehicles[i]);
                    _destroyed++;
                }
            }
            logger.Log(logTag, string.Format("Destroyed [{0}] of [{1}]", _destroyed, _total));
            if (ObjectUtil.IsNotNull(_trafficVehicles)) { _trafficVehicles.Clear(); }
            _trafficVehicles = null;

            _TrafficLightList = null;
            if (ObjectUtil.IsNotNull(_maxVehiclePerType)) { _maxVehiclePerType.Clear(); }
            _maxVehiclePerType = null;
        }


        public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex)
        {
            // Picks the first car of that type, active or not; First throws
            // InvalidOperationException if the spawner has none. The car is placed at the lane's
            // connector A, facing point 1.
            TSTrafficAI carToSpawn = _trafficSpawner.TrafficCars.First(item => item.myVehicleType == trafficentityType);

            Quaternion _lanerotation = Quaternion.LookRotation((_trafficNetworkManager.lanes[laneindex].points[1].point - _trafficNetworkManager.lanes[laneindex].conectorA).normalized);

            _trafficSpawner.AddCarAtPositionWithRotation((SMKTrafficAI)carToSpawn, _trafficNetworkManager.lanes[laneindex].conectorA, _lanerotation, laneindex, 0);
        }

        public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex, out TSTrafficAI entity)
        {
            // Unlike the overload above, only an inactive car of the type is taken, and that car
            // is returned to the caller.
            TSTrafficAI carToSpawn = _trafficSpawner.TrafficCars.First(item => item.myVehicleType == trafficentityType && !item.gameObject.activeInHierarchy);

            Quaternion _lanerotation = Quaternion.LookRotation((_trafficNetworkManager.lanes[laneindex].points[1].point - _trafficNetworkManager.lanes[laneindex].conectorA).normalized);

            _trafficSpawner.AddCarAtPositionWithRotation((SMKTrafficAI)carToSpawn, _trafficNetworkManager.lanes[laneindex].conectorA, _lanerotation, laneindex, 0);

            entity = carToSpawn;
        }

        public void SpawnTrafficEntity(TSTrafficAI vehicleAi, int laneindex)
        {
            // Places the given car at connector A of the lane, facing the lane's point 1.
            Quaternion _lanerotation = Quaternion.LookRotation((_trafficNetworkManager.lanes[laneindex].points[1].point - _trafficNetworkManager.lanes[laneindex].conectorA).normalized);

            _trafficSpawner.AddCarAtPositionWithRotation((SMKTrafficAI)vehicleAi, _trafficNetworkManager.lanes[laneindex].conectorA, _lanerotation, laneindex, 0);
        }

        public void ClearTraffic()
        {
            // Removes every spawned car, then raises OnTrafficCleared.
            _trafficSpawner.RemoveAllCars();          
            if (OnTrafficCleared != null)
            {
                OnTrafficCleared();
            }
        }



        /// <summary>
        /// Destroys the spawned crossing entities and returns trains to their idle state. Destroy
        /// is deferred to the end of the frame, so childCount does not shrink while this loop runs.
        /// Each train is reset and moved to a far position, and lanesWithTrains is cleared so any
        /// crossing can take a train again. The trains list itself is emptied by UnlockTrainEvent.
        /// </summary>
        public void ClearCrossingEntities()
        {
            for (int i = 0; i < _spawnedEntitiesContainer.transform.childCount; ++i)
            {
                Destroy(_spawnedEntitiesContainer.transform.GetChild(i).gameObject);
            }
            if (OnCrossingEntityCleared != null)
            {
                OnCrossingEntityCleared();
            }
            foreach (var train in trains)
            {
                train.GetComponent<TSTrafficAI>().players.Clear();
                train.GetComponent<TSTrafficAI>().fullStop = false;
                train.GetComponent<TSTrafficAI>().ForcedRespawn = false;
                train.transform.position = new Vector3(5000, 5000, 5000);
            }
            lanesWithTrains.Clear();
        }

        #region Autoescuela
        /// <summary>
        /// Needs a SCENARIO exercise parameter; without one nothing happens and no event is raised.
        /// Amount is totalAmountOfCars scaled by the intensity clamped to 0..1: with 50 cars, 0.3
        /// gives 15 and 1.4 gives 50. Scenarios without traffic get 0. An intensity of about 0 also
        /// clears all traffic. First throws if the scenario value is not in the parameter database.
        /// </summary>
        private void SetTrafficIntensity(float intensity)
        {
            if (TrafficIntensityLocked)
            {
                SendError();
                return;
            }
            string _scenary;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out _scenary))
            {
                var _paramSelected = _configuration.SimulationParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(_scenary));

                _trafficSpawner.Amount = _paramSelected.HasTraffic.Equals("1") ? Mathf.RoundToInt(_trafficSpawner.totalAmountOfCars * Mathf.Clamp(intensity, 0, 1)) : 0;
                if (Mathf.Approximately(intensity, 0))
                {
                    ClearTraffic();
                }
                if (OnTrafficIntensityChanged != null)
                {
                    OnTrafficIntensityChanged(intensity);
                }
                // Stored with two decimals, so 0.3 is recorded as "0.30".
                _contextService.ModifiedExerciseParameteres["TRAFFIC_INTENSITY"] = intensity.ToString("0.00");
            }

        }

        /// <summary>
        /// Applies the TRAFFIC_INTENSITY exercise parameter, if present. Assigning TrafficIntensity
        /// already runs the other overload, including its lock check. Amount is then recomputed
        /// here with the same formula and without the lock check. float.Parse uses the current
        /// culture.
        /// </summary>
        private void SetTrafficIntensity()
        {
            string _intensity;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("TRAFFIC_INTENSITY", out _intensity))
            {
                string _scenary;
                TrafficIntensity = float.Parse(_intensity);
                if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out _scenary))
                {
                    var _paramSelected = _configuration.SimulationParametersDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(_scenary));

                    _trafficSpawner.Amount = _paramSelected.HasTraffic.Equals("1") ? Mathf.RoundToInt(_trafficSpawner.totalAmountOfCars * Mathf.Clamp(float.Parse(_intensity), 0, 1)) : 0;
                }
            }
        }

        /// <summary>
        /// Set by the first train's creation callback and cleared by UnlockTrainEvent. While it is
        /// set, SpawnTrainInLevelCrossing ignores requests.
        /// </summary>
        bool lockTrain = false;
        /// <summary>
        /// Requests one train per level crossing. The lock is set only in OnTrainSpawn, so calls
        /// made before the first callback arrives are not blocked.
        /// </summary>
        public void SpawnTrainInLevelCrossing()
        {
            if (lockTrain)
            {
                return;
            }
            foreach (var levelCrossing in _levelCrossings)
            {
                _trafficVehicleFactoryService.Create(TrafficVehicleInfo.Id.Train, OnTrainSpawn);
            }
        }

        /// <summary>
        /// Trains placed in the current round. UnlockTrainEvent hides them and clears the list.
        /// </summary>
        List<GameObject> trains;
        /// <summary>
        /// The first train of the round; its dead-end event can end the round early.
        /// </summary>
        SMKTrafficAI trainEndLane;
        /// <summary>
        /// Crossing lanes that already received a train, so each new train goes to a different
        /// crossing.
        /// </summary>
        List<int> lanesWithTrains;

        /// <summary>
        /// The lookup key is the created object's name without the clone suffix, which is the
        /// prefab name the spawn methods used. Objects with no entry are destroyed. Entries are
        /// keyed per prefab, so a second request for the same prefab before this callback
        /// overwrites the first pose.
        /// </summary>
        private void OnNetSpawn(GameObject gameObject)
        {
            if (!_netSpawningObjects.ContainsKey(StringUtils.RemoveCloneSuffix(gameObject.name)))
            {
                _gameObjectCreationService.Destroy(gameObject);
                return;
            }
            TargetTransform _target = _netSpawningObjects[StringUtils.RemoveCloneSuffix(gameObject.name)];
            gameObject.transform.position = _target.position;
            gameObject.transform.rotation = _target.rotation;
            gameObject.transform.parent = _spawnedEntitiesContainer.transform;
        }

        /// <summary>
        /// Uses the lane pose that SpawnVehicleByDistance stored. The object stays inactive while
        /// the spawner places it and is activated afterwards.
        /// </summary>
        private void OnEmergencySpawn(GameObject gameObject)
        {
            gameObject.SetActive(false);
            _trafficSpawner.AddCarAtPositionWithRotation(gameObject.GetComponent<SMKTrafficAI>(), _targetposition.Value, _targetrotation.Value, _laneindex.Value, _pointindex.Value);
            gameObject.transform.parent = _spawnedEntitiesContainer.transform;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Places the train on the first crossing with a valid lane that has no train yet. The
        /// rotation keeps only yaw, the train is raised 1 unit, and the crossing's lights are set
        /// to red. When every crossing is taken, the train is added to trains without being placed.
        /// The first train of a round locks further requests and arms both unlock paths.
        /// </summary>
        void OnTrainSpawn(GameObject train)
        {
            foreach (var levelCrossing in _levelCrossings)
            {
                if(levelCrossing.lane!=-1 && !lanesWithTrains.Contains(levelCrossing.lane))
                {
                    lanesWithTrains.Add(levelCrossing.lane);
                    var trainRotation = Quaternion.LookRotation((_trafficNetworkManager.lanes[levelCrossing.lane].points[1].point - _trafficNetworkManager.lanes[levelCrossing.lane].conectorA).normalized);
                    trainRotation.eulerAngles = new Vector3(0, trainRotation.eulerAngles.y, 0);
                    _trafficSpawner.AddCarAtPositionWithRotation(train.GetComponent<SMKTrafficAI>(), _trafficNetworkManager.lanes[levelCrossing.lane].conectorA + new Vector3(0, 1, 0), trainRotation, levelCrossing.lane, 0);
                    foreach (var trafficLight in _TrafficLightList)
                    {
                        foreach (var item in levelCrossing.GetComponentsInChildren<GraphicTrafficLight>())
                        {
                            if (trafficLight._id == item.ID)
                            {
                                trafficLight.tsTrafficLight.SetState(TSTrafficLight.LightType.Red);
                            }
                        }

                    }
                    foreach (var item in train.GetComponentsInChildren<MaterialDescriptor>())
                    {
                        CreatorTemplates.Instantiate(item.gameObject, Mode.Simulation);
                    }
                    break;
                }
            }

            trains.Add(train);
            if (!lockTrain)
            {
                lockTrain = true;
                trainEndLane = train.GetComponent<SMKTrafficAI>();
                trainEndLane.DeadEndLaneReached += TrafficService_DeadEndLaneReached;
                // CancelInvoke cancels every pending Invoke on this component, then the unlock is
                // scheduled for 50 seconds later.
                CancelInvoke();
                Invoke("UnlockTrainEvent", 50);
            }
        }

        /// <summary>
        /// The first train reaching a dead-end lane ends the round early.
        /// </summary>
        private void TrafficService_DeadEndLaneReached(object sender)
        {
            trainEndLane.DeadEndLaneReached -= TrafficService_DeadEndLaneReached;
            UnlockTrainEvent();
        }

        /// <summary>
        /// Cancels the pending timer and, if a round is active, hides and forgets every train.
        /// Crossings are freed only once each one has been used, so later rounds move through the
        /// crossings not yet used.
        /// </summary>
        public void UnlockTrainEvent()
        {
            CancelInvoke();
            if (!lockTrain)
            {
                return;
            }

            foreach (var train in trains)
            {
                train.SetActive(false);
            }
            trains.Clear();
            if (lanesWithTrains.Count == _levelCrossings.Length)
            {
                lanesWithTrains.Clear();
            }
            lockTrain = false;
            
        }

        
        /// <summary>
        /// Overridable hook that raises NewNodeReached.
        /// </summary>
        protected virtual void OnNewNodeReached(LaneInfo laneInfo)
        {
            if (NewNodeReached != null)
            {
                NewNodeReached(laneInfo);
            }
        }

        /// <summary>
        /// Expands the lane's flag value into a list. Each enum member that EnumUtils.HasValue
        /// reports as set in lane.vehicleType is added, in declaration order.
        /// </summary>
        private List<TSLaneInfo.VehicleType> GetVehicleTypesFromLaneInfo(TSLaneInfo lane)
        {
            Array _enu = Enum.GetValues(typeof(TSLaneInfo.VehicleType));
            var _vehicleTypes = new List<TSLaneInfo.VehicleType>();
            for (int i = 0; i < _enu.Length; i++)
            {
                if (EnumUtils.HasValue(lane.vehicleType, (TSLaneInfo.VehicleType)_enu.GetValue(i)))
                {
                    _vehicleTypes.Add((TSLaneInfo.VehicleType)_enu.GetValue(i));
                }
            }
            return _vehicleTypes;
        }

        /// <summary>
        /// Walks forward from the user's tracked point, adding segment lengths until the sum
        /// reaches distance. At a lane end it follows the first Straight connector. The returned
        /// point is at or just past distance: with 4 m segments and a distance of 10 it stops after
        /// three steps, at 12 m. Returns null when no straight connector exists.
        /// </summary>
        private Vector3? GetPositionInFrontOfCar(float distance)
        {
            var _laneIndex = _playerFinder.laneFound;
            var _pointindex = _playerFinder.pointFound;
            var _sumDist = 0f;
            while (_sumDist < distance)
            {
                if (_laneIndex < _trafficNetworkManager.lanes.Length && _pointindex < _trafficNetworkManager.lanes[_laneIndex].points.Length - 1)
                {

                    var _direction = _trafficNetworkManager.lanes[_laneIndex].points[_pointindex + 1].point - _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point;
                    _sumDist += _direction.magnitude;
                    _pointindex++;
                }
                else if (_pointindex == _trafficNetworkManager.lanes[_laneIndex].points.Length - 1)
                {
                    for (int i = 0; i < _trafficNetworkManager.lanes[_laneIndex].connectors.Length; i++)
                    {
                        if (_trafficNetworkManager.lanes[_laneIndex].connectors[i].direction == TSLaneConnector.Direction.Straight)
                        {
                            _laneIndex = _trafficNetworkManager.lanes[_laneIndex].connectors[i].nextLane;
                            _pointindex = 0;
                            break;
                        }
                    }
                    // A point index that is still non-zero means no straight connector was found.
                    if (_pointindex != 0)
                        return null;
                }

            }

            return _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point;
        }

        /// <summary>
        /// Walks backward only within the current lane and never past point 1. It returns null when
        /// the lane behind the user is shorter than distance.
        /// </summary>
        private Vector3? GetPositionBehindCar(float distance)
        {
            var _laneIndex = _playerFinder.laneFound;
            var _pointindex = _playerFinder.pointFound;
            var _sumDist = 0f;
            while (_sumDist < distance)
            {
                if (_laneIndex < _trafficNetworkManager.lanes.Length && _pointindex > 1)
                {
                    var _direction = _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point -
                        _trafficNetworkManager.lanes[_laneIndex].points[_pointindex - 1].point;
                    _sumDist += _direction.magnitude;
                    _pointindex--;
                }
                else return null;
            }

            return _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point;
        }

        /// <summary>
        /// Same forward walk as GetPositionInFrontOfCar. The rotation faces along the last segment
        /// walked. Both outputs stay null when no straight continuation exists.
        /// </summary>
        private void GetPositionAndRotationInFrontOf(float distance, out Vector3? position, out Quaternion? rotation)
        {
            var _laneIndex = _playerFinder.laneFound;
            var _pointindex = _playerFinder.pointFound;
            position = null;
            rotation = null;
            Vector3 _direction = Vector3.zero;
            var _sumDist = 0f;
            while (_sumDist < distance)
            {
                if (_laneIndex < _trafficNetworkManager.lanes.Length && _pointindex < _trafficNetworkManager.lanes[_laneIndex].points.Length - 1)
                {
                    _direction = _trafficNetworkManager.lanes[_laneIndex].points[_pointindex + 1].point -
                                 _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point;
                    _sumDist += _direction.magnitude;
                    _pointindex++;
                }
                else if (_pointindex == _trafficNetworkManager.lanes[_laneIndex].points.Length - 1)
                {
                    for (int i = 0; i < _trafficNetworkManager.lanes[_laneIndex].connectors.Length; i++)
                    {
                        if (_trafficNetworkManager.lanes[_laneIndex].connectors[i].direction == TSLaneConnector.Direction.Straight)
                        {
                            _laneIndex = _trafficNetworkManager.lanes[_laneIndex].connectors[i].nextLane;
                            _pointindex = 0;
                            break;
                        }
                    }
                    if (_pointindex != 0)
                        return;
                }
            }
            position = _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point;
            rotation = Quaternion.LookRotation(_direction.normalized);
        }


        /// <summary>
        /// Backward walk within the current lane. The direction is taken from the earlier point to
        /// the later one, so the rotation faces the lane's direction of travel. The outputs stay
        /// null if the lane runs out.
        /// </summary>
        private void GetPositionAndRotationBehind(float distance, out Vector3? position, out Quaternion? rotation)
        {
            var _laneIndex = _playerFinder.laneFound;
            var _pointindex = _playerFinder.pointFound;
            var _sumDist = 0f;
            var _direction = Vector3.zero;
            position = null;
            rotation = null;
            while (_sumDist < distance)
            {
                if (_laneIndex < _trafficNetworkManager.lanes.Length && _pointindex > 1)
                {
                    _direction = _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point -
                                 _trafficNetworkManager.lanes[_laneIndex].points[_pointindex - 1].point;
                    _sumDist += _direction.magnitude;
                    _pointindex--;
                }
                else return;
            }
            position = _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point;
            rotation = Quaternion.LookRotation(_direction.normalized);
        }
        /// <summary>
        /// Same backward walk, also returning the lane and the index of the point after the chosen
        /// one. OnEmergencySpawn passes that index to the spawner.
        /// </summary>
        private void GetPositionAndRotationBehind(float distance, out Vector3? position, out Quaternion? rotation, out int? pointindex, out int? laneindex)
        {
            var _laneIndex = _playerFinder.laneFound;
            var _pointindex = _playerFinder.pointFound;
            var _sumDist = 0f;
            var _direction = Vector3.zero;
            position = null;
            rotation = null;
            pointindex = null;
            laneindex = null;
            while (_sumDist < distance)
            {
                if (_laneIndex < _trafficNetworkManager.lanes.Length && _pointindex > 1)
                {
                    _direction = _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point -
                                 _trafficNetworkManager.lanes[_laneIndex].points[_pointindex - 1].point;
                    _sumDist += _direction.magnitude;
                    _pointindex--;
                }
                else return;
            }
            position = _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point;
            rotation = Quaternion.LookRotation(_direction.normalized);
            laneindex = _laneIndex;
            pointindex = _pointindex + 1;
        }


        /// <summary>
        /// Places a crossing entity beside the lane ahead of the user. Nothing is returned while
        /// the user is on a connector. Unlike the other walks, the point is interpolated within the
        /// segment: with 10 m segments and a distance of 25, two segments sum to 20, so the spot is
        /// 5 m into the third. The entity is put lateraldistance to the side and faces back toward
        /// the lane.
        /// </summary>
        private void GetPositionAndRotationCrossEntity(float distance, out Vector3? position, out Quaternion? rotation, float lateraldistance = 5f)
        {
            var _laneIndex = _playerFinder.laneFound;
            var _pointindex = _playerFinder.pointFound;

            position = null;
            rotation = null;

            Vector3 _direction = Vector3.zero;
            Vector3 _result = Vector3.zero;
            var _sumDist = 0f;
            var _localDist = 0f;

            if (_playerFinder.connectorFound != -1) { return; }

            while (_sumDist < distance)
            {
                if (_laneIndex < _trafficNetworkManager.lanes.Length && _pointindex < _trafficNetworkManager.lanes[_laneIndex].points.Length - 1)
                {
                    _direction = _trafficNetworkManager.lanes[_laneIndex].points[_pointindex + 1].point - _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point;

                    if (distance <= (_sumDist + _direction.magnitude))
                    {
                        _localDist = distance - _sumDist;

                        _result = _trafficNetworkManager.lanes[_laneIndex].points[_pointindex].point + _direction.normalized * _localDist;

                        break;
                    }
                    _sumDist += _direction.magnitude;
                    _pointindex++;
                }
                else if (_pointindex == _trafficNetworkManager.lanes[_laneIndex].points.Length - 1)
                {
                    for (int i = 0; i < _trafficNetworkManager.lanes[_laneIndex].connectors.Length; i++)
                    {
                        if (_trafficNetworkManager.lanes[_laneIndex].connectors[i].direction == TSLaneConnector.Direction.Straight)
                        {
                            _laneIndex = _trafficNetworkManager.lanes[_laneIndex].connectors[i].nextLane;
                            _pointindex = 0;
                            break;
                        }
                    }
                    if (_pointindex != 0)
                        return;
                }
            }
            Vector3 _up = Vector3.up;
            // The cross product of up and the travel direction points to the right of the lane in
            // Unity's left-handed coordinates.
            Vector3 _lateraldirection = Vector3.Cross(_up, _direction).normalized;

            Vector3 _carforward = _vehicleService.MainVehicle.Dynamics.VehicleTransform.Forward;
            Vector3 _position = _vehicleService.MainVehicle.Dynamics.VehicleTransform.Position;

            // When the tracked lane point lies behind the car (its projection on the forward
            // vector is below -0.3), the spot is pushed forward by the user's current distance to
            // that point.
            if (Vector3.Dot(_trafficNetworkManager.lanes[_playerFinder.laneFound].points[_playerFinder.pointFound].point - _position, _carforward) < -0.3f)
            {
                _result += _direction.normalized * _playerFinder.CurrentDistanceToPoint;            
            }
            position = _result + _lateraldirection * lateraldistance;
            rotation = Quaternion.LookRotation(_lateraldirection * -1f);
        }

        #endregion

        /// <summary>
        /// The spawn distance comes from the user's speed and braking distance, scaled by
        /// difficulty. The broken car is created only when a pose ahead exists and the user is
        /// within _spawnDistanceMargin of its lane point; otherwise an error is sent.
        /// </summary>
        public void SpawnBrokenCarByDifficulty(TDifficulty diff)
        {
            Vector3? _position;
            Quaternion? _rotation;
            GetPositionAndRotationInFrontOf(GetDistanceByDifficulty(diff), out _position, out _rotation);
            if (_position != null && _rotation != null && _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
            {                
                // OnNetSpawn reads this pose back using the created object's name without its
                // clone suffix.
                _netSpawningObjects[_trafficSpawner.BrokenCarPrefab.name] = new TargetTransform(_position.Value,_rotation.Value, -1, -1);
                _gameObjectCreationService.NetCreate(_trafficSpawner.BrokenCarPrefab, OnNetSpawn);
                if (OnSpawnBrokenCar != null)
                {
                    OnSpawnBrokenCar();
                }
                
            }
            else
            {
                SendError();
            }


        }
        /// <summary>
        /// Same as the difficulty variant, with a caller-given distance ahead.
        /// </summary>
        public void SpawnBrokenCarByDistance(float distance)
        {
            Vector3? _position;
            Quaternion? _rotation;
            GetPositionAndRotationInFrontOf(distance,out _position, out _rotation);
            if (_position != null && _rotation != null && _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
            {
                        
                _netSpawningObjects[_trafficSpawner.BrokenCarPrefab.name] = new TargetTransform(_position.Value,_rotation.Value, -1, -1);
                _gameObjectCreationService.NetCreate(_trafficSpawner.BrokenCarPrefab, OnNetSpawn);
                if (OnSpawnBrokenCar != null)
                {
                    OnSpawnBrokenCar();
                }
                
            }
            else
            {
                SendError();
            }
        }

        /// <summary>
        /// Places a crash prefab ahead, at a distance chosen by difficulty, under the same margin
        /// check as the broken car.
        /// </summary>
        public void SpawnAccidentByDifficulty(TDifficulty diff)
        {
            Vector3? _position;
            Quaternion? _rotation;
            GetPositionAndRotationInFrontOf(GetDistanceByDifficulty(diff), out _position, out _rotation);
            if (_position != null && _rotation != null && _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
            {
                _netSpawningObjects[_trafficSpawner.CrashPrefab.name] = new TargetTransform(_position.Value,_rotation.Value, -1, -1);
                _gameObjectCreationService.NetCreate(_trafficSpawner.CrashPrefab, OnNetSpawn);
                if (OnSpawnAccident != null)
                {
                    OnSpawnAccident();
                }
            }
            else
            {
                SendError();
            }
        }

        /// <summary>
        /// Unlike the difficulty variant, this does not check _spawnDistanceMargin.
        /// </summary>
        public void SpawnAccidentByDistance(float distance)
        {
            Vector3? _position;
            Quaternion? _rotation;
            GetPositionAndRotationInFrontOf(distance, out _position, out _rotation);
            if (_position != null && _rotation != null)
            {
                _netSpawningObjects[_trafficSpawner.CrashPrefab.name] = new TargetTransform(_position.Value,_rotation.Value, -1, -1);
                _gameObjectCreationService.NetCreate(_trafficSpawner.CrashPrefab, OnNetSpawn);
                if (OnSpawnAccident != null)
                {
                    OnSpawnAccident();
                }
            }
            else
            {
                SendError();
            }
        }

        /// <summary>
        /// The distance is counted from the rear: the vehicle length is added before walking
        /// backward. The pose goes to shared fields for OnEmergencySpawn. The factory request uses
        /// TrafficVehicleInfo.Id.Ambulance, and vType is passed only to OnVehicledSpawned.
        /// </summary>
        public void SpawnVehicleByDistance(TVehicleType vType = TVehicleType.car, float distance = 10f)
        {
            float _vehicleLength = CalculateVehicleLength();
            distance = _vehicleLength + distance;
            GetPositionAndRotationBehind(distance, out _targetposition, out _targetrotation, out _pointindex, out _laneindex);
            if (_targetposition != null && _targetrotation != null && _laneindex != null && _pointindex != null && _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
            {
                _trafficVehicleFactoryService.Create(TrafficVehicleInfo.Id.Ambulance, OnEmergencySpawn);
                if (OnVehicledSpawned != null)
                {
                    OnVehicledSpawned(vType);
                }
            }
            else
            {
                SendError();
            }
        }

        /// <summary>
        /// Uses a fixed 5 m lateral offset and no margin check. The entity is the first in
        /// CrossingEntities whose movement type matches cType.
        /// </summary>
        public void SpawnCrossingEntityByDistance(TCrossingEntityType cType = TCrossingEntityType.pedestrian, float distance = 50f)
        {
            Vector3? _position;
            Quaternion? _rotation;
            GetPositionAndRotationCrossEntity(distance, out _position, out _rotation, 5f);
            if (_position != null && _rotation != null)
            {
                GameObject _crossingEntity = _trafficSpawner.CrossingEntities.Find(item => item.GetComponent<CrossingEntityMovement>().Type == cType);
                _netSpawningObjects[_crossingEntity.name] = new TargetTransform(_position.Value, _rotation.Value, -1, -1);
                _gameObjectCreationService.NetCreate(_crossingEntity, OnNetSpawn);
                if (OnCrossingEntitySpawned != null)
                {
                    OnCrossingEntitySpawned(cType);
                }
            }
            else
            {
                SendError();
            }
        }

        /// <summary>
        /// The distance ahead depends on difficulty, and the lateral offset is how far the entity
        /// walks while the user covers that distance. The static Autodestroy_time is max(15, 6 +
        /// 3.6 × lateral / kmhSpeed): a 20 m offset at 5 km/h gives 20.4 s. It is set before the
        /// pose check, so it changes even when the spawn fails.
        /// </summary>
        public void SpawnCrossingEntityByDifficulty(TCrossingEntityType cType = TCrossingEntityType.pedestrian, TDifficulty diff = TDifficulty.Easy)
        {
            Vector3? _position;
            Quaternion? _rotation;
            GameObject _crossingEntity = _trafficSpawner.CrossingEntities.Find(item => item.GetComponent<CrossingEntityMovement>().Type == cType);
            CrossingEntityMovement _movement = _crossingEntity.GetComponent<CrossingEntityMovement>();
            Vector2 _distances = GetDistancesByDifficulty(diff, _movement);
            CrossingEntityMovement.Autodestroy_time = Mathf.Max(15f, 6f + 3.6f * _distances.y / _movement.kmhSpeed);
            GetPositionAndRotationCrossEntity(_distances.x, out _position, out _rotation, _distances.y);
            if (_position != null && _rotation != null && _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
            {
                _netSpawningObjects[_crossingEntity.name] = new TargetTransform(_position.Value, _rotation.Value, -1, -1);
                _gameObjectCreationService.NetCreate(_crossingEntity, OnNetSpawn);
                if (OnCrossingEntitySpawned != null)
                {
                    OnCrossingEntitySpawned(cType);
                }
            }
            else
            {
                SendError();
            }
        }

        /// <summary>
        /// Returns the shared instance, not a copy.
        /// </summary>
        public LaneInfo CurrentLaneInfo()
        {
            return _currentLaneInfo;
        }

        /// <summary>
        /// Roughly 0.75 s of travel plus the theoretical braking distance, with a floor of 16. At
        /// 20 m/s with 30 m of braking the base is 45: Easy gives 135, Medium 54, Hard 36. At a
        /// standstill the base is 16: Easy 48, Medium 19.2, Hard 12.8. Any other difficulty returns
        /// the base unchanged.
        /// </summary>
        private float GetDistanceByDifficulty(TDifficulty diff)
        {
            float _minDistance = 16f;
            float _distance = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInMeterPerSecond() * 0.75f + _vehicleService.MainVehicle.Dynamics.TheoricalBrakingDistanceInMeters();

            if (_distance <= _minDistance)
            {
                _distance = _minDistance;
            }

            switch (diff)
            {
                case TDifficulty.Easy:
                    _distance += _distance * 2f;
                    break;
                case TDifficulty.Medium:
                    _distance += _distance * 0.2f;
                    break;
                case TDifficulty.Hard:
                    _distance -= _distance * 0.2f;
                    break;
            }

            return _distance;

        }

        /// <summary>
        /// The time for the user to reach the spot uses a speed of at least 1 m/s. The entity's
        /// km/h speed is turned into m/s by ×10/36. For example, 45 m at 20 m/s takes 2.25 s, and a
        /// 5 km/h walker covers about 3.1 m in that time, which becomes the lateral offset.
        /// </summary>
        private Vector2 GetDistancesByDifficulty(TDifficulty diff, CrossingEntityMovement crossingEntity)
        {
            float _speed = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInMeterPerSecond();

            if (_speed <= 1f)
            {
                _speed = 1f;
            }

            float _distance = GetDistanceByDifficulty(diff);

            float _time = _distance / _speed;

            float _lateraldistance = crossingEntity.kmhSpeed * 10f / 36f * _time;

            return new Vector2(_distance, _lateraldistance);
        }


        /// <summary>
        /// A positive distance looks ahead. Zero or a negative distance looks behind by its
        /// magnitude plus the vehicle length: -5 with a 12 m vehicle walks back 17 m.
        /// </summary>
        public void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation)
        {
            if (distance > 0)
            {
                GetPositionAndRotationInFrontOf(distance, out position, out rotation);
            }
            else
            {
                distance = CalculateVehicleLength() + -distance;
                GetPositionAndRotationBehind(distance, out position, out rotation);
            }
        }

        /// <summary>
        /// Calculate the distance between the rear bumber from the main vehicle and the current position of the vehicle
        /// </summary>
        private float CalculateVehicleLength()
        {
            // _lastVehicleQuery is set by OnVehicleReady, so this needs a vehicle to have been
            // reported ready first.
            Vector3 _position = _vehicleService.MainVehicle.Dynamics.VehicleTransform.Position;

            Vector3 _rearBumperPosition = _lastVehicleQuery.VehicleTransform.Position;
            return (_position - _rearBumperPosition).magnitude;
        }
        /// <summary>
        /// This function is require to calculate the max speed allowed for the vehicle, taking into account lane maxAllowedSpeed
        /// </summary>
        public float GetUserLaneSpeed()
        {
            // Returns Infinity when there is no lane network, when the lane index fails the range
            // test, or when the lane admits pedestrians. Otherwise it returns the lane's maxSpeed.
            float _speed;
            var _laneindex = _playerFinder.laneFound;

            if (_trafficNetworkManager == null || _trafficNetworkManager.lanes == null)
            {
                return Mathf.Infinity;
            }

            if (_laneindex < 0 || _laneindex > _trafficNetworkManager.lanes.Length)
            {
                _speed = Mathf.Infinity;
                return _speed;
            }


            if (_trafficNetworkManager.lanes != null && !EnumUtils.HasValue(_trafficNetworkManager.lanes[_laneindex].vehicleType, TSLaneInfo.VehicleType.Pedestrian))
            {
                _speed = _trafficNetworkManager.lanes[_laneindex].maxSpeed;
            }
            else
            {
                _speed = Mathf.Infinity;
            }
            return _speed;
        }
        #endregion
        #endregion

        /// <summary>
        /// Raised by FindVehicleBehind with the nearest reserving car found behind the user.
        /// </summary>
        public event Action<VehicleAroundEventsArg> VehicleBehind;

        /// <summary>
        /// Every second, walks backward from the user's tracked point and reports the first point
        /// reserved by a car, at most once per pass. The scan stops at that car, once 10 m have
        /// been covered, or at point 0. An invalid lane index makes the loop run zero times.
        /// </summary>
        protected IEnumerator FindVehicleBehind()
        {
            while (true)
            {
                var _laneFound = _playerFinder.laneFound;
                var _pointFound = _playerFinder.pointFound;
                var _lane = _laneFound >= 0 && _laneFound < _trafficNetworkManager.lanes.Length ? _trafficNetworkManager.lanes[_laneFound] : null;
                // Starts at minus the distance to the rear, so the distances reported are measured
                // from the user's rear instead of from the tracked point.
                float _dist = -_playerReservePoints.DistanceToRear;

                for (int i = _lane != null ? _pointFound : 0; i > 0; i--)
                {
                    if (_lane.points.Length > i - 1)
                    {
                        TSPoints _nextpoint = _lane.points[i - 1];

                        if (_trafficNetworkManager.lanes.Length <= _laneFound || _lane.points.Length <= i) break;

                        _dist += (_lane.points[i].point - _nextpoint.point).magnitude;

                        if (_nextpoint != null && _nextpoint.carwhoReserved != null)
                        {
                            TSTrafficAI _traffiAI = _nextpoint.carwhoReserved;

                            VehicleAroundEventsArg vehicleAroundData = new VehicleAroundEventsArg(new TrafficVehicleData(
                                _traffiAI.myVehicleType,
                                _traffiAI.CarSpeed,
                                _traffiAI.carDepth,
                                _traffiAI.carHeight),
                                _dist,
                                _traffiAI.currenPoint,
                                false);

                            // The emergency flag is set only for cars that carry a MultiTag with
                            // the Emergency tag.
                            if (_traffiAI.GetComponent<MultiTag>()!= null)
                            {
                                if (MultiTagUtils.HasTag(_traffiAI.gameObject, Tags.Emergency))
                                {
                                    vehicleAroundData.IsEmergencyCar = true;
                                }
                            }
                            
                            if (VehicleBehind != null)
                            {
                                VehicleBehind(vehicleAroundData);
                            }
                            break;
                        }
                        // With DistanceToRear 3 and 4 m segments, the distance reads 1, 5, 9 and
                        // 13, so at most four points are checked when no car is found.
                        if (_dist >= 10f)
                        {
                            break;
                        }
                    }
                }
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Returns the first connector of originLane whose nextLane resolves to endLane, or null
        /// when none does.
        /// </summary>
        public TSLaneConnector GetConnectorBetweenLanes(TSLaneInfo originLane, TSLaneInfo endLane)
        {
            for (int i = 0; i < originLane.connectors.Length; i++)
            {
                int indxLane = originLane.connectors[i].nextLane;

                if (_trafficNetworkManager.lanes[indxLane] == endLane)
                {
                    return originLane.connectors[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Zenject factory for the bounds-collider helpers that SetVehicleComponents puts on the
        /// vehicle and each trailer.
        /// </summary>
        public class ColliderFactory : Factory<EncapsulateColliderUtility>
        {
        }

        /// <summary>
        /// Zenject factory for the player finder that SetVehicleComponents attaches to the main
        /// vehicle.
        /// </summary>
        public class PlayerFinderFactory : Factory<SMKTrafficPlayerFinder>
        {
        }
    }
}
