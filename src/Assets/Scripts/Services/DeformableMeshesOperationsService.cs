/*
 * Runs the deformable mesh zones of a scene and keeps their tile heights in step over the network.
 * InitializeInScene adds a DeformableMeshController and then sets up one of two sides by simulator
 * mode. In simulation mode it builds the server side: the cargo manager, an optional dumper pool
 * with its spawner, the remote unload zone and dynamic scene items. In instructor or replay mode
 * it sets up the client side. An instructor client asks for the initial status; the simulation
 * side answers tile by tile, then pushes each later tile edit through NetNotifyMeshTileModified.
 * FinalizeInScene disposes what InitializeInScene created, and terrain calls are forwarded to the
 * scene's Manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services.DeformableMeshCollider;
using TellaDor.Services.DeformableTerrains;
using TellaDor.Services.Network;
using TellaDor.Services.Network.Messages;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Networking;
using Zenject;
using Object = UnityEngine.Object;

namespace TellaDor.Services
{
    public class DeformableMeshesOperationsService : MonoService,
                                                     IDeformableMeshesOperationsService
    {
        #region Nested Types

        /// <summary>
        /// Payload of TileModifiedMesh: a zone id, a tile index into that zone's ArrayMesh, and one
        /// height (vertex y) per vertex of the tile.
        /// </summary>
        public class TileModifiedEventArgs : EventArgs
        {
            public int Zoneid;
            public int TileIndex;
            public float[] HeightsArray;

            public TileModifiedEventArgs(int zoneid, int tileIndex, float[] heightsArray)
            {
                Zoneid = zoneid;
                TileIndex = tileIndex;
                HeightsArray = heightsArray;
            }

            ~TileModifiedEventArgs()
            {
                HeightsArray = null;
            }
        }

        #endregion

        #region Public Fields

        /// <summary>
        /// Prefab that MiningCargoVehiclesManager instantiates and parents under each pooled dumper
        /// as the dumper is created.
        /// </summary>
        public GameObject AdditionalNPCPiece;

        #endregion

        #region Private Fields
        
        private DeformableMeshController  _deformableMeshController;
        private SceneryCargoManager       _cargoManager;
        private MiningCargoVehiclesManager _cargoVehiclesManager;
        private CargoDumperSpawnerManager  _cargoDumperSpawner;
        private RemoteUnloadZone          _remoteUnloadZone;
        private DeformableMeshLODFactory _lodFactory;
        /// <summary>
        /// Created only in simulation mode, so the null check in FinalizeInScene covers the other
        /// modes.
        /// </summary>
        private Dictionary<int, float[,]> _deformableMeshesStatus;
        private DeformableMeshStatusData _deformableMeshStatusData;


        #endregion

        #region Properties & Indexers

        public DeformableMeshController DeformableMeshController
        {
            get { return _deformableMeshController; }
        }

        [Inject] private DiContainer       _container;
        [Inject] private ITrafficService _trafficService;
        [Inject] private VehicleDynamics.IVehicleService _vehicleService;

        #endregion

        #region Public Methods and Operators

        public DeformableMeshController GetDeformableMeshController()
        {
            return DeformableMeshController;
        }

        public ISceneryCargoManager GetCargoManager()
        {
            return _cargoManager;
        }

        public CargoDumperSpawnerManager GetCargoDumperSpawnerManager()
        {
            return _cargoDumperSpawner;
        }

        public RemoteUnloadZone GetRemoteUnloadZone() => _remoteUnloadZone;
        
        public event Action IsVehiclePoolReady;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// In simulation mode the order of steps matters. The controller comes first, and the cargo
        /// manager must exist before MiningCargoVehiclesManager is built, because its constructor
        /// reads it through GetCargoManager. _remoteUnloadZone must exist before InitNet, which
        /// initializes it with the network service.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _deformableMeshController = gameObject.AddComponent<DeformableMeshController>();
            if (simMode.IsSimulationMode())
            {
                var vehicleName = _vehicleService.StaticInfo.MenuKey;
                _deformableMeshesStatus = new Dictionary<int, float[,]>();
                _deformableMeshStatusData = new DeformableMeshStatusData();
                _deformableMeshController.InitializeInServerMode(_container, _lodFactory, vehicleName);
                _cargoManager = gameObject.AddComponent<SceneryCargoManager>();
                _container.Inject( _cargoManager);
                
                // The dumper pool and its spawner are built only in scenes that contain a
                // DumperCallZoneDescriptor, so SpawnCargoDumper and DisableDumper may only be used
                // in such scenes.
                if (FindObjectOfType<DumperCallZoneDescriptor>() != null)
                {
                    // The constructor asks the vehicle factory for the dumpers; AllDumpersReady is
                    // called back once the pool is full.
                    _cargoVehiclesManager = new MiningCargoVehiclesManager(_trafficService, this);
                    _cargoDumperSpawner = gameObject.AddComponent<CargoDumperSpawnerManager>();
                    _container.Inject( _cargoDumperSpawner);
                    _cargoDumperSpawner.Initialize(this, _vehicleService);
                }
                _remoteUnloadZone = gameObject.AddComponent<RemoteUnloadZone>();
                _cargoManager.InitializedByService(this);
                InitializeDynamicSceneItems();
                // A pool whose dumpers were made at once was ready before its spawner listened: it is told now, set up.
                if (_allDumpersReady)
                {
                    AllDumpersReady();
                }
            }

            if (simMode.IsInstructorMode() || simMode.IsReplayMode())
            {
                // Remote static info may be absent on a client, and then the controller gets an
                // empty vehicle name.
                var vehicleName = ObjectUtil.IsNotNull(_vehicleService.RemoteStaticInfo) ? _vehicleService.RemoteStaticInfo.MenuKey : string.Empty;
                _deformableMeshController.InitializeInClientMode(_container, _lodFactory, vehicleName);
            }
            
            Replay.ReplayBaseRecorder.AddRecorder<Replay.ReplayDeformableMeshRecorder>(gameObject, _container);
            InitNet();
           
            
            // Readiness is set and announced only after the networking handlers are registered.
            IsServiceReady = true;
            
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        /// <summary>
        /// Called by MiningCargoVehiclesManager when its pool reaches full size. The flag stays set
        /// until FinalizeInScene, so InitializeInScene can repeat the notice for listeners that
        /// subscribed later.
        /// </summary>
        public void AllDumpersReady()
        {
            _allDumpersReady = true;
            if (ObjectUtil.IsNotNull(IsVehiclePoolReady))
            {
                IsVehiclePoolReady();
            }
        }
        
        
        /// <summary>
        /// The cargo parts are disposed only in simulation mode, because only that mode creates
        /// them, and the spawner only if the scene had one. NetDispose unregisters the client
        /// handler ids that InitNet assigns in instructor mode.
        /// </summary>
        public void FinalizeInScene()
        {
            if (simMode.IsSimulationMode())
            {
                if (_cargoDumperSpawner != null)
                {
                    _cargoDumperSpawner.Dispose();
                }
                _cargoManager.Dispose();
            }
            _deformableMeshController.Dispose();
            if (ObjectUtil.IsNotNull(_deformableMeshesStatus))
            {
                foreach (var key in _deformableMeshesStatus.Keys)
                {
                    _deformableMeshesStatus[key] = null;
                }

                _deformableMeshesStatus.Clear();
                _deformableMeshesStatus = null;
            }

            _allDumpersReady = false;
            NetDispose();
        }

        public void OnExerciseEndInScene()
        {
        }

        /// <summary>
        /// Returns null when the pool is empty; see MiningCargoVehiclesManager.
        /// </summary>
        public TSTrafficAI SpawnCargoDumper(int laneindex)
        {
            return _cargoVehiclesManager.SpawnCargoDumper(laneindex);
        }
        
        public void DisableDumper(object sender)
        {
            _cargoVehiclesManager.DisableDumper(sender);
        }

        #endregion

        #region Methods

        [Inject]
        private void Inject(DeformableMeshLODFactory lodFactory)
        {
            _lodFactory = lodFactory;
        }

        /// <summary>
        /// Applies one received tile: it finds the zone by id and rebuilds the tile at TileIndex
        /// from the heights. A message for an unknown zone is ignored.
        /// </summary>
        private void SetDeformableMeshesStatus(DeformableMeshesStatusNetMessage deformableMeshesStatus)
        {
            
            DeformableMeshZone _zoneSelected = _deformableMeshController.DeformableMeshZones.Find(item => item.Id == deformableMeshesStatus.Data.ZoneId);
            
            if (ObjectUtil.IsNotNull(_zoneSelected))
            {
                _zoneSelected.ArrayMesh[deformableMeshesStatus.Data.TileIndex].UpdateMeshByVertexArray(deformableMeshesStatus.Data.HeightsArray);
            }
        }
            
        /// <summary>
        /// Builds a snapshot of one tile by copying the y of each vertex in order, so a tile of 121
        /// vertices gives a 121-element HeightsArray. For an unknown zone id it returns an object
        /// with default fields and a null HeightsArray, not null. tileindex must lie within the
        /// zone's ArrayMesh.
        /// </summary>
        public DeformableMeshStatusData GetDeformableMeshesStatus(int id, int tileindex)
        {
            DeformableMeshStatusData Status = new DeformableMeshStatusData();
            DeformableMeshZone ActualDeformableZone = _deformableMeshController.DeformableMeshZones.Find(item => item.Id == id);
            if (ActualDeformableZone != null)
            {
                Status.ZoneId = ActualDeformableZone.Id;
                Status.TileIndex = tileindex;
                Status.HeightsArray = new float[ActualDeformableZone.ArrayMesh[tileindex].vertices.Length];
                for (var i = 0; i < ActualDeformableZone.ArrayMesh[tileindex].vertices.Length; ++i)
                {
                    Status.HeightsArray[i] = ActualDeformableZone.ArrayMesh[tileindex].vertices[i].y;
                }
            }
            return Status;
        }

        private void InitialStatusSent()
        {
            _initialStatusSent = true;
        }

        #region Dynamic Scene Items

        /// <summary>
        /// Adds a DynamicSceneItem, given the vehicle service, to every object whose MultiTag
        /// carries the DynamicSceneElement tag.
        /// </summary>
        private void InitializeDynamicSceneItems()
        {
            foreach (var multiTag in FindObjectsOfType<MultiTag>())
            {
                if (MultiTagUtils.HasTag(multiTag.gameObject, Tags.DynamicSceneElement))
                {
                    multiTag.gameObject.AddComponent<DynamicSceneItem>().Init(_vehicleService);
                }
            }
        }
        #endregion

        #region Mesh and Terrain Management
        
        // Deformable terrains in a mesh scene are run by the scene's Manager, as FakeService does.
        public void RegisterTerrain(DeformableTerrain terrain) { FindObjectOfType<Manager>().RegisterTerrain(terrain); }
        /// <summary>
        /// These calls do nothing when the scene has no Manager, whereas RegisterTerrain needs one.
        /// </summary>
        public void UnregisterTerrain(DeformableTerrain terrain) { FindObjectOfType<Manager>()?.UnregisterTerrain(terrain); }
        public void RegisterTerrainModifier(TerrainModifier modifier) { FindObjectOfType<Manager>()?.RegisterTerrainModifier(modifier); }
        public void UnregisterTerrainModifier(TerrainModifier modifier) { FindObjectOfType<Manager>()?.UnregisterTerrainModifier(modifier); }
        /// <summary>
        /// Resets every terrain the Manager holds.
        /// </summary>
        public void RestoreZoneInitialStatus() { FindObjectOfType<Manager>()?.DeformableTerrains.ForEach(terrain => terrain.Reset()); }
        // Mesh zones travel as DeformableMeshesStatusNetMessage (SetDeformableMeshesStatus); compressed terrain samples are DeformableTerrainService's.
        public void ApplyNetMessageDataToTerrain(int zoneID, int[] compressedData) { }
        
        public event EventHandler<TileModifiedEventArgs> TileModifiedMesh;

        public event EventHandler<DeformableTerrainService.TileModifiedEventArgs> TileModifiedTerrain;
        
        #endregion
        
        #region Networking
        
        /// <summary>
        /// The server registers the handler for initial-status requests. The instructor client
        /// registers both handlers before it sends its request, so no reply arrives unhandled. It
        /// also initializes the main vehicle's NetSupportSandContainer if there is one.
        /// </summary>
        private void InitNet()
        {
            if (simMode.IsSimulationMode())
            {
                netService.RegisterServerMessageHandler(NetMessageType.DEFORMABLEMESH_INITIALSTATUS, InitialStatusRequested);
                _remoteUnloadZone.Initialize(netService);
            }
            
            if (simMode.IsInstructorMode())
            {
                networkMessageId = netService.RegisterClientMessageHandler<DeformableMeshesStatusNetMessage>(NetMessageType.DEFORMABLEMESH_INITIALSTATUS, InitialStatusReceived);
                networkMessageId2 = netService.RegisterClientMessageHandler<DeformableMeshesStatusNetMessage>(NetMessageType.DEFORMABLEMESH_TILEMODIFIED, TileModifiedReceived);  
                netService.ClientSendMessageToServer(NetMessageType.DEFORMABLEMESH_INITIALSTATUS, new EmptyNetMessage());
                
                NetSupportSandContainer _supportPiece = _vehicleService.MainVehicle.GetComponentInVehicle<NetSupportSandContainer>();
                if (ObjectUtil.IsNotNull(_supportPiece))
                {
                    _supportPiece.Initialize(netService);
                }
            }
        }

        /// <summary>
        /// Unregisters both client handler ids; in modes where InitNet did not register them, the
        /// fields keep their default value.
        /// </summary>
        private void NetDispose()
        {
            netService.UnRegisterClientMessageHandler(networkMessageId);
            netService.UnRegisterClientMessageHandler(networkMessageId2);
        }

        private void InitialStatusReceived(BaseNetMessage message)
        {
            var meshmessage = message as DeformableMeshesStatusNetMessage;
            SetDeformableMeshesStatus(meshmessage);
        }

        private void TileModifiedReceived(BaseNetMessage message)
        {
            var meshmessage = message as DeformableMeshesStatusNetMessage;
            SetDeformableMeshesStatus(meshmessage);
        }

        /// <summary>
        /// Runs as a coroutine so the tiles go out over time rather than in a single frame.
        /// </summary>
        private void InitialStatusRequested(UnityEngine.Networking.NetworkMessage netmsg)
        {
            StartCoroutine(SendMeshesStatus(netmsg));
        }

        /// <summary>
        /// Sends one message per tile and waits 0.5 s after each one, so 2 zones of 8 tiles take 16
        /// messages over about 8 seconds. The same message object is reused with new Data for each
        /// tile. The flag is already set at the start, so edits made during the stream are also
        /// broadcast.
        /// </summary>
        private IEnumerator SendMeshesStatus(UnityEngine.Networking.NetworkMessage netmsg)
        {
            InitialStatusSent();
            var statusNetMessage = new DeformableMeshesStatusNetMessage();
            var deformableMeshesStatus = new DeformableMeshStatusData();
            for (var i = 0; i < _deformableMeshController.DeformableMeshZones.Count; i++)
            {
                for (var j = 0; j < _deformableMeshController.DeformableMeshZones[i].ArrayMesh.Length; j++)
                {
                    deformableMeshesStatus = GetDeformableMeshesStatus(_deformableMeshController.DeformableMeshZones[i].Id, j);
                    if (deformableMeshesStatus != null)
                    {
                        statusNetMessage.Data = deformableMeshesStatus;
                        netService.ServerSendMessageToClient(netmsg.conn, NetMessageType.DEFORMABLEMESH_INITIALSTATUS, statusNetMessage);
                    }
                    yield return new WaitForSeconds(0.5f);
                }
            }
            InitialStatusSent();
        }

        /// <summary>
        /// Sends the current heights of one tile to every connection except the server's own.
        /// </summary>
        private void NotifyTileStatus(int zoneid, int tileindex)
        {
            var statusNetMessage = new DeformableMeshesStatusNetMessage();
            var deformableMeshesStatus = new DeformableMeshStatusData();
            deformableMeshesStatus = GetDeformableMeshesStatus(zoneid, tileindex);
            if (deformableMeshesStatus != null)
            {
                statusNetMessage.Data = deformableMeshesStatus;
                netService.ServerSendMessageToOthers(NetMessageType.DEFORMABLEMESH_TILEMODIFIED, statusNetMessage);
            }
        }

        /// <summary>
        /// Broadcasts only after some client has requested the initial status; tiles edited earlier
        /// reach it through that stream, which reads the current vertices.
        /// </summary>
        public void NetNotifyMeshTileModified(int zoneid, int tileindex)
        {
            if (_initialStatusSent)
            {
                NotifyTileStatus(zoneid, tileindex);
            }
        }

        #endregion
        
       
        /// <summary>
        /// Raises the local TileModifiedMesh event only; nothing is sent over the network. For an
        /// unknown zone the args carry a null HeightsArray.
        /// </summary>
        public void NotifyTileModified(int zoneid, int tileindex)
        {
            var deformableMeshesStatus = new DeformableMeshStatusData();
            deformableMeshesStatus = GetDeformableMeshesStatus(zoneid, tileindex);
            OnTileModified(new TileModifiedEventArgs(zoneid, tileindex, deformableMeshesStatus.HeightsArray));
        }

        private void OnTileModified(TileModifiedEventArgs e)
        {
            TileModifiedMesh?.Invoke(this, e);
            e = null;
        }
        
        /// <summary>
        /// _initialStatusSent gates tile broadcasts; _allDumpersReady records that the dumper pool
        /// is full.
        /// </summary>
        bool _initialStatusSent;
        bool _allDumpersReady;

        [Inject] INetworkMessageService netService;
        [Inject] TellaDor.SimulatorModes.ISimulatorModes simMode;
        /// <summary>
        /// Handler ids returned by the instructor-mode registration in InitNet; NetDispose uses
        /// them.
        /// </summary>
        NetworkMessageID networkMessageId;
        NetworkMessageID networkMessageId2;
        bool _initialrequest;

        #endregion
    }
}
