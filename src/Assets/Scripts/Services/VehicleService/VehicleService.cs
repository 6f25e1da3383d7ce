using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Common.ScenarioCommon;
using TellaDor.Exceptions;
using TellaDor.HUD;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.Replay;
using TellaDor.SimulatorModes;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDatabase;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Scene service of the trainee's vehicle. When the exercise loads it builds the vehicle its VEHICLE_TYPE names:
    /// the vehicle database gives the vehicle and its piece collections, the factories build the motor vehicle and
    /// then each trailer with the exercise's vehicle options (ParsedSettings), and the vehicle is put at the
    /// exercise's SPAWN_POINT with its physics on. The services are told when it is ready; a respawn puts it
    /// somewhere else the same way. On a station joined to the trainee's simulator (the instructor's), the trainee's
    /// vehicle is the remote one: the model that the simulator spawns on the network.
    /// </summary>
    public class VehicleService : AbstractService, IVehicleService, IVehicleSpawnerService, IVehicleFactoryService, ITickable
    {
        private const string LogTag = "VehicleService";
        private const string DefaultSpawnPoint = "1";

        public const int VEHICLE_NOT_IN_DATABASE = 2;
        public const int VEHICLE_PIECES_NOT_FOUND = 3;
        public const int VEHICLE_SPAWN_FAILED = 4;

        [Inject] private DiContainer container;
        [Inject] private IContextService contextService;
        [Inject] private IVehicleDatabaseService vehicleDatabase;
        [Inject] private IGameObjectCreationService gameObjectCreationService;
        [Inject] private ISpawnPointService spawnPointService;
        [Inject] private VehicleConfigurationParserService configurationParser;
        [Inject] private StartSpawnSignal startSpawnSignal;
        [Inject] private EndSpawnSignal endSpawnSignal;
        [Inject] private ISimulatorModes simulatorModes;
        [Inject] private IInputService inputService;
        [Inject] private INetworkMessageService netMessageService;

        /// <summary>
        /// The respawn actions at each spawn point (index 1 first): the instructor's spawn panel presses them on the
        /// simulator (PI_EVENT, the "Net" controller).
        /// </summary>
        private static readonly int[] SpawnActions =
        {
            RewiredActions.Debug_SpawnStudentOn1, RewiredActions.Debug_SpawnStudentOn2, RewiredActions.Debug_SpawnStudentOn3,
            RewiredActions.Debug_SpawnStudentOn4, RewiredActions.Debug_SpawnStudentOn5, RewiredActions.Debug_SpawnStudentOn6,
            RewiredActions.Debug_SpawnStudentOn7, RewiredActions.Debug_SpawnStudentOn8,
        };

        private readonly Dictionary<int, Action<InputEventData>> spawnActions = new Dictionary<int, Action<InputEventData>>();

        private readonly List<Action> vehicleReadyCallbacks = new List<Action>();
        private readonly List<VehiclePiece> pieces = new List<VehiclePiece>();
        private GameObject root;
        private BaseUserVehicle mainVehicle;
        private BaseUserVehicle[] trailers = new BaseUserVehicle[0];
        private bool isVehicleReady;

        public VehicleService(ServiceHelper serviceHelper) : base(serviceHelper)
        {
        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public event Action OnStartSpawn;
        public event Action OnCompletedSpawn;
        public event Action OnRemoteVehicle;

        public IUserVehicle MainVehicle => mainVehicle;

        public IUserVehicle[] Trailers => trailers.Cast<IUserVehicle>().ToArray();

        public IUserVehicle LastVehicle => trailers.Length > 0 ? trailers[trailers.Length - 1] : mainVehicle;

        public IRemoteVehicleHelper RemoteMotorVehicle { get; private set; }

        public UserVehicleHelper StaticInfo { get; private set; }

        public UserVehicleHelper RemoteStaticInfo { get; private set; }

        public UserVehicleFactory UserVehicleFactory { get; private set; }

        public MotorVehicleFactory MotorVehicleFactory { get; private set; }

        public List<TrailerFactory> TrailerFactories { get; private set; } = new List<TrailerFactory>();

        #region ISceneService

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                Fail(SERVICE_INITIALIZED_TWICE, string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                return;
            }

            InitInstructorRequests();
            Dictionary<string, string> parameters = contextService.OriginalExerciseParameteres;
            string vehicleType;
            parameters.TryGetValue(ExerciseParamKeys.PARAM_VEHICLE_TYPE, out vehicleType);

            StaticInfo = vehicleDatabase.GetByMenuKey(vehicleType);
            if (StaticInfo == null)
            {
                Fail(VEHICLE_NOT_IN_DATABASE, string.Format("Vehicle [{0}] is not in the vehicle database", vehicleType));
                return;
            }

            try
            {
                CreateFactories(StaticInfo, configurationParser.ParseSettings(parameters));
            }
            catch (InvalidOperationException e)
            {
                Fail(VEHICLE_PIECES_NOT_FOUND, string.Format("Vehicle [{0}] has no pieces: {1}", vehicleType, e.Message));
                return;
            }

            logger.Log(LogTag, string.Format("Spawning vehicle [{0}] with {1} trailer(s)", vehicleType, TrailerFactories.Count));
            LoadPieces(() => Spawn(parameters));
        }

        public void OnExerciseEndInScene()
        {
        }

        public void FinalizeInScene()
        {
            DisposeInstructorRequests();
            foreach (var trailer in trailers.Reverse())
            {
                trailer.Dispose();
            }

            if (mainVehicle != null)
            {
                mainVehicle.Dispose();
            }

            foreach (var piece in pieces)
            {
                piece.Dispose();
            }

            if (root != null)
            {
                UnityEngine.Object.Destroy(root);
            }

            pieces.Clear();
            vehicleReadyCallbacks.Clear();
            RemoteMotorVehicle = null;
            RemoteStaticInfo = null;
            isVehicleReady = false;
            IsServiceReady = false;
        }

        #endregion

        #region Vehicle

        public void SubscribeVehicleReady(Action onVehicleReady)
        {
            if (onVehicleReady == null)
            {
                return;
            }

            if (isVehicleReady)
            {
                onVehicleReady();
                return;
            }

            vehicleReadyCallbacks.Add(onVehicleReady);
        }

        public IEnumerator<IUserVehicle> GetEnumerator()
        {
            if (mainVehicle != null)
            {
                yield return mainVehicle;
            }

            foreach (var trailer in trailers)
            {
                yield return trailer;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion

        #region Remote vehicle

        /// <summary>
        /// On a client of another station's server, the trainee's vehicle arrives over the network once the exercise
        /// is loaded: the networked model that its simulator spawned, of the exercise's vehicle.
        /// </summary>
        public void Tick()
        {
            if (!IsServiceReady || RemoteMotorVehicle != null || NetworkServer.active)
            {
                return;
            }

            NetworkIdentity model = ClientScene.objects.Values.FirstOrDefault(identity => identity != null && identity.GetComponent<VehicleMeshDescriptor>() != null);
            if (model == null)
            {
                return;
            }

            RemoteStaticInfo = StaticInfo;
            RemoteMotorVehicle = new RemoteVehicleHelper(model.transform, model.gameObject, new List<VehicleDynamics.Breakdown.Id>());
            logger.Log(LogTag, "Remote vehicle: " + RemoteStaticInfo.MenuKey);
            OnRemoteVehicle?.Invoke();
        }

        #endregion

        #region IVehicleSpawnerService

        public void RequestSpawnAt(int spawnPointIndex)
        {
            if (RemoteMotorVehicle != null)
            {
                if (spawnPointIndex >= 1 && spawnPointIndex <= SpawnActions.Length)
                {
                    netMessageService.ClientSendMessageToServer(NetMessageType.PI_EVENT, new PIEventNetMessage(SpawnActions[spawnPointIndex - 1]));
                }

                return;
            }

            SpawnPointDescriptor spawnPoint = spawnPointService.GetSpawnPointByIndex(spawnPointIndex);
            if (spawnPoint == null)
            {
                return;
            }

            RequestSpawnAt(spawnPoint.CalculatedSpawnPoint, spawnPoint.CalculatedRotation);
        }

        public void RequestSpawnAt(Vector3 position, Quaternion rotation)
        {
            if (mainVehicle == null || !isVehicleReady)
            {
                logger.LogWarning(LogTag, "No vehicle to spawn yet");
                return;
            }

            StartSpawn();
            Place(position, rotation);
            EndSpawn();
        }

        #endregion

        #region The instructor's requests

        /// <summary>
        /// Where the simulator runs the exercise, the instructor's requests on the trainee's vehicle: a respawn at a spawn
        /// point (its action), and the physics turned off or on (PIPhysicsChangeNetMessage, NetServicesPorts.PI_ACTIONS).
        /// On the instructor's station the trainee's vehicle is the remote one, which its requests are about.
        /// </summary>
        private void InitInstructorRequests()
        {
            if (simulatorModes.IsInstructorMode())
            {
                return;
            }

            for (int i = 0; i < SpawnActions.Length; i++)
            {
                int spawnPointIndex = i + 1;
                spawnActions[SpawnActions[i]] = data => RequestSpawnAt(spawnPointIndex);
                inputService.SubscribeButtonPressed(spawnActions[SpawnActions[i]], SpawnActions[i]);
            }

            netMessageService.RegisterServerMessageHandler((NetMessageType)NetServicesPorts.PI_ACTIONS, OnPhysicsChange);
        }

        private void DisposeInstructorRequests()
        {
            if (spawnActions.Count == 0)
            {
                return;
            }

            foreach (var action in spawnActions)
            {
                inputService.UnsubscribeButtonPressed(action.Value, action.Key);
            }

            spawnActions.Clear();
            netMessageService.UnRegisterServerMessageHandler((NetMessageType)NetServicesPorts.PI_ACTIONS);
        }

        private void OnPhysicsChange(NetworkMessage message)
        {
            var change = message.ReadMessage<PIPhysicsChangeNetMessage>();
            if (mainVehicle == null || !isVehicleReady)
            {
                return;
            }

            logger.Log(LogTag, "Physics " + (change.activatePhysics ? "on" : "off") + " as the instructor asks");
            foreach (BaseUserVehicle vehicle in new[] { mainVehicle }.Concat(trailers))
            {
                if (change.activatePhysics)
                {
                    vehicle.EnablePhysics();
                }
                else
                {
                    vehicle.DisablePhysics();
                }
            }
        }

        #endregion

        #region Spawn

        /// <summary>The factories of the vehicle and of each of its trailers, over their piece collections.</summary>
        private void CreateFactories(UserVehicleHelper vehicle, ParsedSettings settings)
        {
            int id = vehicle.UserVehicle.id;
            VehiclePiecesCollection collections = vehicleDatabase.PiecesCollection;

            UserVehiclePieceCollection userPieces = collections.GetUserVehiclePieceCollection(id);
            MotorVehiclePieceCollection motorPieces = collections.GetMotorVehiclePieceCollection(id);
            UserVehicleFactory = new UserVehicleFactory(userPieces);
            MotorVehicleFactory = new MotorVehicleFactory(motorPieces, settings, motorPieces.serializedSettings);
            AddPieces(userPieces.externalCameraPivotsPrefab);
            AddPieces(motorPieces);
            AddPieces(motorPieces.fuelTankPrefab, motorPieces.perceptionPrefab, motorPieces.cameraPivotPrefab, motorPieces.rearviewPivotsPrefab,
                motorPieces.windshieldPrefab, motorPieces.piDrivingCameraPivotPrefab, motorPieces.gadget0Prefab, motorPieces.gadget1Prefab);

            TrailerFactories = new List<TrailerFactory>();
            foreach (int trailerId in vehicle.UserVehicle.trailers)
            {
                TrailerPieceCollection trailerPieces = collections.GetTrailerPieceCollection(trailerId);
                TrailerFactories.Add(new TrailerFactory(trailerPieces, settings, trailerPieces.serializedSettings));
                AddPieces(trailerPieces);
                AddPieces(trailerPieces.frontJointPrefab);
            }
        }

        private void AddPieces(VehiclePieceCollection collection)
        {
            AddPieces(collection.rootPrefab, collection.physicsPrefab, collection.model3DPrefab, collection.cargoPrefab,
                collection.behindJointPrefab, collection.lightsPrefab);
        }

        private void AddPieces(params VehiclePiece[] collectionPieces)
        {
            pieces.AddRange(collectionPieces.Where(piece => piece != null && !pieces.Contains(piece)));
        }

        /// <summary>Loads every piece (from its prefab, the bundles or the network), then calls back.</summary>
        private void LoadPieces(Action onLoaded)
        {
            var remaining = new List<VehiclePiece>(pieces);
            foreach (var piece in pieces)
            {
                piece.SetSpawnServiceAndLoad(gameObjectCreationService, loaded =>
                {
                    remaining.Remove(loaded);
                    if (remaining.Count == 0)
                    {
                        onLoaded();
                    }
                });
            }
        }

        /// <summary>Builds the motor vehicle, then each trailer behind the one before, initializes them, puts them at
        /// the spawn point and turns their physics on; the vehicle is ready once each of them is.</summary>
        private void Spawn(Dictionary<string, string> parameters)
        {
            try
            {
                StartSpawn();
                root = new GameObject("UserVehicle");
                // The legacy on-screen telemetry of the vehicle and its trailers, cycled by its debug button.
                container.InstantiateComponent<TelemetryGUIController>(root);

                mainVehicle = MotorVehicleFactory.InstantiateRoot();
                mainVehicle.Create(root.transform, MotorVehicleFactory, null, null);

                var built = new List<BaseUserVehicle>();
                BaseUserVehicle front = mainVehicle;
                VehicleFactory.VehicleFactory frontFactory = MotorVehicleFactory;
                foreach (var trailerFactory in TrailerFactories)
                {
                    BaseUserVehicle trailer = trailerFactory.InstantiateRoot();
                    trailer.Create(root.transform, trailerFactory, front, frontFactory);
                    built.Add(trailer);
                    front = trailer;
                    frontFactory = trailerFactory;
                }

                trailers = built.ToArray();
                foreach (var vehicle in this)
                {
                    AddRecorders((BaseUserVehicle)vehicle);
                }

                int pending = 1 + trailers.Length;
                Action onReady = () =>
                {
                    if (--pending == 0)
                    {
                        VehicleReady();
                    }
                };

                mainVehicle.Initialize(onReady);
                foreach (var trailer in trailers)
                {
                    trailer.Initialize(onReady);
                }

                SpawnPointDescriptor spawnPoint = SpawnPoint(parameters);
                if (spawnPoint == null)
                {
                    Fail(VEHICLE_SPAWN_FAILED, "The scenery has no spawn point for the vehicle");
                    return;
                }

                Place(spawnPoint.CalculatedSpawnPoint, spawnPoint.CalculatedRotation);
            }
            catch (Exception e)
            {
                logger.LogException(e);
                Fail(VEHICLE_SPAWN_FAILED, "The vehicle could not be spawned: " + e.Message);
            }
        }

        /// <summary>The replay's recorders of a vehicle: its pose, its lights, the pivot of its driving camera, and a
        /// backhoe loader's arms.</summary>
        private void AddRecorders(BaseUserVehicle vehicle)
        {
            ReplayBaseRecorder.AddRecorder<ReplayTransformRecorder>(vehicle.Transform.gameObject, container);
            ReplayBaseRecorder.AddRecorder<ReplayUserVehicleLightsRecorder>(vehicle.Transform.gameObject, container);
            foreach (var arms in vehicle.GetComponentsInChildren<BackhoeLoaderDescriptor>(true))
            {
                ReplayBaseRecorder.AddRecorder<ReplayBackhoeLoaderRecorder>(arms.gameObject, container);
            }
            foreach (var pivot in vehicle.GetComponentsInChildren<CameraPivotDescritor>(true))
            {
                ReplayBaseRecorder.AddRecorder<ReplayCameraPivotRecorder>(pivot.gameObject, container);
            }
        }

        private SpawnPointDescriptor SpawnPoint(Dictionary<string, string> parameters)
        {
            string value;
            int index;
            if (!parameters.TryGetValue(ExerciseParamKeys.PARAM_SPAWN_POINT, out value) || !int.TryParse(value, out index))
            {
                index = int.Parse(DefaultSpawnPoint);
            }

            return spawnPointService.GetSpawnPointByIndex(index);
        }

        /// <summary>Puts the vehicle and its trailers at the pose and turns their physics on, front to back.</summary>
        private void Place(Vector3 position, Quaternion rotation)
        {
            mainVehicle.SetPosition(position, rotation);
            foreach (var trailer in trailers)
            {
                trailer.SetPosition(position, rotation);
            }

            mainVehicle.EnablePhysics();
            foreach (var trailer in trailers)
            {
                trailer.EnablePhysics();
            }
        }

        private void VehicleReady()
        {
            isVehicleReady = true;
            logger.Log(LogTag, "Vehicle ready: " + StaticInfo.MenuKey);
            EndSpawn();

            var callbacks = vehicleReadyCallbacks.ToArray();
            vehicleReadyCallbacks.Clear();
            foreach (var callback in callbacks)
            {
                callback();
            }

            if (!IsServiceReady)
            {
                IsServiceReady = true;
                OnServiceReady?.Invoke(this);
            }
        }

        private void StartSpawn()
        {
            foreach (var vehicle in this.Where(vehicle => vehicle.Dynamics.IsReady()))
            {
                vehicle.Dynamics.OnStartSpawn();
            }

            OnStartSpawn?.Invoke();
            startSpawnSignal.Fire();
        }

        private void EndSpawn()
        {
            foreach (var vehicle in this)
            {
                vehicle.Dynamics.OnFinishSpawn();
            }

            OnCompletedSpawn?.Invoke();
            endSpawnSignal.Fire();
        }

        private void Fail(int errorCode, string reason)
        {
            logger.LogError(LogTag, reason);
            OnServiceFailed?.Invoke(this, JALTALORExceptionCode.SCENE_INITIALIZATION_FAULT, errorCode, reason);
        }

        #endregion
    }
}
