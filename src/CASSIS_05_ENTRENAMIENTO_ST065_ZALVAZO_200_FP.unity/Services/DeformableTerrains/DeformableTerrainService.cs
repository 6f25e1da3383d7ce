/*
 * Keeps deformable terrain heights and Obi particle positions in step between the simulation host
 * and instructor clients. InitializeInScene prepares the scene and then calls InitNet, which in
 * simulation mode acts as server: it hooks each loaded terrain's modifications, packs every
 * changed vertex with its terrain id and height into one int, and sends that pack on request and
 * on each later change, while also streaming particle transforms. In instructor mode it asks once
 * for the initial status, then unpacks and applies each received int and passes particle data to
 * the shared compressor. The modified and backup vertex lists are the state these paths share.
 */
using DeformableMeshCollider;
using TellaDor.Services.DeformableMeshCollider;
using TellaDor.Services.Network;
using TellaDor.Services.Network.Messages;
using TellaDor.SimulatorModes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.DeformableTerrains
{
    public class DeformableTerrainService : MonoService, IDeformableMeshesOperationsService
    {
        [Inject] private ISimulatorModes _simulatorModes;
        [Inject] private IVehicleService _vehicleService;

        VehicleDynamics.VPPIntegration physicsVehicle;

        private RemoteUnloadZone _remoteUnloadZone;
        private Manager _manager;

        /// <summary>
        /// Event payload holding the packed vertex values of one modification; the finalizer drops
        /// the array reference.
        /// </summary>
        public class TileModifiedEventArgs : EventArgs
        {
            public int[] VertexesCompressed;
            public TileModifiedEventArgs(int[] vertexesCompressed)
            {
                VertexesCompressed = vertexesCompressed;
            }
            ~TileModifiedEventArgs()
            {
                VertexesCompressed = null;
            }
        }

        #region Particles settings
            /// <summary>
            /// Found in the scene by InitNet in simulation mode and read by GetRawData to build
            /// particle snapshots.
            /// </summary>
            private Obi.ObiEmitter emitter;
            private Obi.ObiActor actor;
            private Obi.ObiSolver solver;
            /// <summary>
            /// Passed to the TransformDataCompressor and also sets the particle send interval as
            /// 1/stepsToFloat, so 10 gives one message every 0.1 s.
            /// </summary>
            private float stepsToFloat = 10;
            /// <summary>
            /// Height steps per unit on the wire; packed heights are clamped to 0..999 steps, so
            /// 1000 gives a resolution of 0.001 over heights 0 to 0.999, and both ends must use the
            /// same value.
            /// </summary>
            public int heightPrecisionOnNet = 1000;
            [Inject] private INetworkMessageService netService;
            [Inject] private ISimulatorModes simMode;
            /// <summary>
            /// Ids returned by the client handler registrations in instructor mode, kept so
            /// NetDispose can unregister them.
            /// </summary>
            private NetworkMessageID networkMessageId;
            private NetworkMessageID networkMessageId2;
            private NetworkMessageID networkMessageId3;
            /// <summary>
            /// Set once the client has requested the initial status, so later terrain loads do not
            /// ask again.
            /// </summary>
            private bool _initialrequest;
            /// <summary>
            /// Set on the server after the first initial status reply; until then tile changes are
            /// only accumulated in backUpVertices and not sent.
            /// </summary>
            private bool _initialStatusSent;
            /// <summary>
            /// Merged vertex-and-terrain ids of the current modification, cleared after each
            /// OnTerrainModified; backUpVertices accumulates every id ever changed and feeds the
            /// initial status.
            /// </summary>
            private List<int> modifiedVertices;
            private List<int> backUpVertices;
            /// <summary>
            /// Last terrain looked up while packing or unpacking, reused while consecutive entries
            /// share a terrain id.
            /// </summary>
            private DeformableTerrain currentTerrain;
            private TransformDataCompressor dataCompressor;
            /// <summary>
            /// Multiplier that places the terrain id in the last decimal digit of a vertex index,
            /// so terrain ids must be 0..9.
            /// </summary>
            private const int terrainIdDataSize = 10;
            private Api defTerrainsApi;

        #endregion

        public override string ServiceName { get { return "DeformableTerrainService"; } }

        public event System.Action IsVehiclePoolReady;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// _remoteUnloadZone must exist before InitNet, which initializes it in simulation mode.
        /// _manager stays null until this runs, and RegisterTerrain and UnregisterTerrain use it
        /// unchecked.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _manager = FindObjectOfType<Manager>();

            if (_simulatorModes.IsSimulationMode())
            {
                VehicleDynamics.VPPIntegration vpp = _vehicleService.MainVehicle.Dynamics.VehicleTransform.Transform.GetComponent<VPPIntegration>();
                // Only the first entry of otherLayers is used; each of its enabled colliders is
                // registered with the Manager as a particle collider.
                if (vpp.layerChanger.otherLayers == null || vpp.layerChanger.otherLayers.Length == 0)
                {
                    Debug.LogError("Check layers on VPPIntegration component. These layers will have an ObiCollider component added.");
                }
                else
                {
                    foreach (Collider coll in vpp.layerChanger.otherLayers[0].colliders)
                    {
                        if (!coll.enabled)
                        {
                            continue;
                        }

                        _manager.RegisterParticleCollider(coll);
                    }
                }

                 _remoteUnloadZone = base.gameObject.AddComponent<RemoteUnloadZone>();
                GetComponent<SceneryCargoManager>().InitializedByService(this); //Service needs to be initialized before

            }
            else if (_simulatorModes.IsInstructorMode())
            {
            }
            else if (_simulatorModes.IsReplayMode())
            {
            }

            InitNet();

            // Readiness is raised even when InitNet returned early for lack of a Manager.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }
        public void FinalizeInScene()
        {
        }

        public void OnExerciseEndInScene()
        {
        }

        public DeformableMeshController GetDeformableMeshController()
        {
            throw new NotImplementedException("To be deprecated. You are not using Deformable Mesh Colliders, you are using terrains");
        }

        /// <summary>
        /// Searches the scene on every call and yields null when there is no SceneryCargoManager.
        /// </summary>
        public ISceneryCargoManager GetCargoManager()
        {
            return GameObject.FindObjectOfType<SceneryCargoManager>();
        }

        /// <summary>
        /// Returns a new instance on every call.
        /// </summary>
        public CargoDumperSpawnerManager GetCargoDumperSpawnerManager()
        {
            return new CargoDumperSpawnerManager();
        }

        public RemoteUnloadZone GetRemoteUnloadZone()
        {
            return _remoteUnloadZone;
        }

        public TSTrafficAI SpawnCargoDumper(int laneindex)
        {
            throw new NotImplementedException();
        }

        public void DisableDumper(object sender)
        {
            throw new NotImplementedException();
        }

        public void RegisterTerrain(DeformableTerrain terrain)
        {
            _manager.RegisterTerrain(terrain);
        }

        public void RegisterTerrainModifier(TerrainModifier modifier)
        {
            // The null-conditional call ignores modifiers registered while _manager is still null.
            _manager?.RegisterTerrainModifier(modifier);
        }

        public void UnregisterTerrain(DeformableTerrain terrain)
        {
            _manager.UnregisterTerrain(terrain);
        }

        public void UnregisterTerrainModifier(TerrainModifier modifier)
        {
            _manager?.UnregisterTerrainModifier(modifier);
        }


        #region network

        private void InitNet()
        {
            // When no Manager is found, nothing network-related is set up, including
            // defTerrainsApi and the compressor.
            Manager manager = FindObjectOfType<Manager>();
            if (manager == null)
            {
                Debug.LogError("Impossible to initialize network service for DeformableTerrains. Manager component not found. There must be one, and only one, on the scene.");
                return;
            }

            defTerrainsApi = new Api(manager);

            // Built from the particle count of the emitter found in the scene; the same instance
            // compresses on the server and decodes on the client and its renderer.
            dataCompressor = new TransformDataCompressor(30, (FindObjectOfType<Obi.ObiEmitter>().NumParticles), stepsToFloat);

            if (simMode.IsSimulationMode())
            {
                // Server side: initial status requests are answered, and the tile-modified and
                // particle message types are registered for broadcast to the other connections.
                netService.RegisterServerMessageHandler(NetMessageType.DEFORMABLEMESH_INITIALSTATUS, InitialStatusRequested);
                netService.RegisterServerBroadcastOthers<DeformableTerrainStatusNetMessage>(NetMessageType.DEFORMABLEMESH_TILEMODIFIED);
                netService.RegisterServerBroadcastOthers<ParticlesDataNetMessage>(NetMessageType.PARTICLES_DATA_RESPONSE);

                _remoteUnloadZone.Initialize(netService);

                modifiedVertices = new List<int>();
                backUpVertices = new List<int>();

                // Each loaded terrain gets OnTerrainModified hooked, and it is unhooked again when
                // the terrain unloads.
                defTerrainsApi.OnTerrainLoaded += OnTerrainRegisteredServer;
                defTerrainsApi.OnTerrainUnloaded += OnTerrainUnregisteredServer;

                emitter = FindObjectOfType<Obi.ObiEmitter>();
                actor = FindObjectOfType<Obi.ObiActor>();
                solver = FindObjectOfType<Obi.ObiSolver>();

                // The server does not render received particle data, so that renderer is
                // destroyed.
                Destroy(FindObjectOfType<ParticleDataRenderer>());
            }

            if (simMode.IsInstructorMode())
            {

                // Client side: initial status and tile updates both end in
                // SetDeformableTerrainStatus, and particle data goes to the shared compressor.
                networkMessageId = netService.RegisterClientMessageHandler<DeformableTerrainStatusNetMessage>(NetMessageType.DEFORMABLEMESH_INITIALSTATUS, InitialStatusReceived);
                networkMessageId2 = netService.RegisterClientMessageHandler<DeformableTerrainStatusNetMessage>(NetMessageType.DEFORMABLEMESH_TILEMODIFIED, TileModifiedReceived);
                networkMessageId3 = netService.RegisterClientMessageHandler<ParticlesDataNetMessage>(NetMessageType.PARTICLES_DATA_RESPONSE, ParticlesDataReceived);

                NetSupportSandContainer netcontainer = _vehicleService.MainVehicle.GetComponentInVehicle<NetSupportSandContainer>();
                // A terrain load triggers the initial status request, which SendInitialRequest
                // limits to once.
                defTerrainsApi.OnTerrainLoaded += OnTerrainRegisteredClient;

                if (ObjectUtil.IsNotNull(netcontainer))
                {
                    netcontainer.Initialize(netService);
                }

                ParticleDataRenderer DataRenderer = FindObjectOfType<ParticleDataRenderer>();
                if(DataRenderer != null)
                {
                    DataRenderer.Init(dataCompressor, 3000);
                }
            }

            if (simMode.IsReplayMode())
            {
            }
        }

        /// <summary>
        /// Removes both the client registrations and the server and client terrain callbacks;
        /// removing a C# event handler that was never added has no effect.
        /// </summary>
        private void NetDispose()
        {
            netService.UnRegisterClientMessageHandler(networkMessageId);
            netService.UnRegisterClientMessageHandler(networkMessageId2);
            netService.UnRegisterClientMessageHandler(networkMessageId3);

            defTerrainsApi.OnTerrainLoaded -= OnTerrainRegisteredServer;
            defTerrainsApi.OnTerrainUnloaded -= OnTerrainUnregisteredServer;

            defTerrainsApi.OnTerrainLoaded -= OnTerrainRegisteredClient;
        }

        private void OnTerrainRegisteredServer(int terrainId)
        {
            defTerrainsApi.GetTerrain(terrainId).OnTerrainModified += OnTerrainModified;
        }

        private void OnTerrainUnregisteredServer(int terrainId)
        {
            defTerrainsApi.GetTerrain(terrainId).OnTerrainModified -= OnTerrainModified;
        }

        #region initial_status

        /// <summary>
        /// Each request starts a reply to the asking connection and the repeating particle stream;
        /// the stream is started by name.
        /// </summary>
        private void InitialStatusRequested(NetworkMessage netmsg)
        {
            StartCoroutine(SendMeshesStatus(netmsg));
            StartCoroutine("SendParticlesData");
        }

        /// <summary>
        /// Sends every vertex changed so far (backUpVertices) to the requesting connection only,
        /// then enables broadcasting of later changes.
        /// </summary>
        private IEnumerator SendMeshesStatus(NetworkMessage netmsg)
        {
            var deformableMeshesStatusMessage = new DeformableTerrainStatusNetMessage();
            DeformableTerrainStatusData resultados = new DeformableTerrainStatusData();

            resultados = GetDeformableTerrainStatus(true);
            if (resultados != null)
            {
                deformableMeshesStatusMessage.Data = resultados;
                netService.ServerSendMessageToClient(netmsg.conn, NetMessageType.DEFORMABLEMESH_INITIALSTATUS, deformableMeshesStatusMessage);
            }
            InitialStatusSent();
            yield return new WaitForSeconds(0.5f);
        }


        private void InitialStatusSent()
        {
            _initialStatusSent = true;
        }

        /// <summary>
        /// Order matters: the batch is collected, then both the network notification and the local
        /// event pack it with the current heights, and only after that is it cleared. Each packing
        /// also merges the batch into backUpVertices.
        /// </summary>
        private void OnTerrainModified(DeformableTerrain.ModifiedTerrainData data)
        {
            AddModifiedVerticesToList(data);
            NetNotifyMeshTileModified(data.id);
            NotifyTileModified(data.id, 0);
            modifiedVertices.Clear();
        }

        private void NotifyTileStatus(int zoneid)
        {
            var deformableMeshesStatusMessage = new DeformableTerrainStatusNetMessage();

            DeformableTerrainStatusData resultados = new DeformableTerrainStatusData();

            resultados = GetDeformableTerrainStatus(false);
            if (resultados != null)
            {
                deformableMeshesStatusMessage.Data = resultados;
                // Sent with the server tile-modified type that InitNet registered for broadcast to
                // the other connections.
                netService.ClientSendMessageToServer((NetMessageType)NetworkTypes.Server.DEFORMABLEMESH_TILEMODIFIED, deformableMeshesStatusMessage);
            }
        }

        /// <summary>
        /// Sends only after the initial status reply has gone out; zoneid and tileindex are not
        /// used, and the whole pending batch is sent.
        /// </summary>
        public void NetNotifyMeshTileModified(int zoneid, int tileindex = 0)
        {
            if (_initialStatusSent)
            {
                NotifyTileStatus(zoneid);
            }
        }

        /// <summary>
        /// Each sample index is merged with the terrain id, for example sample 1234 on terrain 3
        /// becomes 12343; duplicates within a batch are dropped.
        /// </summary>
        private void AddModifiedVerticesToList(DeformableTerrain.ModifiedTerrainData data)
        {
            foreach (int vertexPlusId in data.modifiedSamples)
            {
                int mergedValue = MergeVertexIndexAndTerrainId(vertexPlusId, data.id);
                if (!modifiedVertices.Contains(mergedValue))
                {
                    modifiedVertices.Add(mergedValue);
                }
            }
        }

        /// <summary>
        /// Always merges the current batch into backUpVertices first. With initialStatus true it
        /// packs every vertex ever modified, otherwise only the current batch; heights are read
        /// from the terrain at call time, not taken from the event.
        /// </summary>
        public DeformableTerrainStatusData GetDeformableTerrainStatus(bool initialStatus = false)
        {
            DeformableTerrainStatusData DeformableTerrainStatusData = new DeformableTerrainStatusData();

            MergeVerticesLists();
            DeformableTerrainStatusData.VertexesCompressed =
            initialStatus ? DeformableTerrainStatusData.VertexesCompressed = GetCompressedData(backUpVertices)
                                                           : GetCompressedData(modifiedVertices);

            return DeformableTerrainStatusData;
        }

        /// <summary>
        /// Runs the raw transforms through the shared compressor and bundles the compressed
        /// transforms, position correctors and timestamp into one payload.
        /// </summary>
        public ParticlesData GetParticlesData(TransformDataCompressor.RawTransformData[] _data)
        {
            TransformDataCompressor.CompressedTransformsData[] compressedTransformData;
            TransformDataCompressor.PositionTransformDataCorrector[] correctionCoeff;
            float timestamp;

            dataCompressor.GetCompressedData(_data, out compressedTransformData, out correctionCoeff, out timestamp);

            ParticlesData ParticlesData = new ParticlesData()
            {
                transformsData = compressedTransformData,
                positionCorrector = correctionCoeff,
                timeStamp = timestamp,
            };

            return ParticlesData;
        }

        /// <summary>
        /// Active particle i maps through actor.particleIndices to its slot in the solver arrays,
        /// and that slot index, cast to short, is the id sent.
        /// </summary>
        private TransformDataCompressor.RawTransformData[] GetRawData()
        {
            int activeParticles = emitter.ActiveParticles;
            TransformDataCompressor.RawTransformData[] rawData = new TransformDataCompressor.RawTransformData[activeParticles];

            for (int i=0; i< activeParticles; i++)
            {
                int currentIndex = actor.particleIndices[i];
                rawData[i].Id = (short)currentIndex;
                rawData[i].position = solver.positions[currentIndex];
                rawData[i].rotation = solver.orientations[currentIndex];
                
            }

            return rawData;
        }

        #endregion

        #region initial_request
        /// <summary>
        /// Loops until the coroutine is stopped, sending a snapshot every 1/stepsToFloat seconds
        /// (float division, 0.1 s for 10); snapshots with no position correctors are skipped.
        /// </summary>
        private IEnumerator SendParticlesData()
        {
            while (true)
            {
                var particlesData = new ParticlesDataNetMessage();
                ParticlesData resultados = GetParticlesData(GetRawData());

                if (resultados != null && resultados.positionCorrector.Length > 0)
                {
                    particlesData.Data = resultados;
                    netService.ClientSendMessageToServer((NetMessageType)NetworkTypes.Server.PARTICLES_DATA_RESPONSE, particlesData);
                }
                yield return new WaitForSeconds(1/stepsToFloat);
            }
            
        }

        private void OnTerrainRegisteredClient(int terrainId)
        {
            SendInitialRequest();
        }

        #endregion

        #region initial_status_response
        /// <summary>
        /// Sends an empty request to the server at most once during the service's lifetime.
        /// </summary>
        private void SendInitialRequest()
        {
            if (!_initialrequest)
            {
                netService.ClientSendMessageToServer((NetMessageType)NetworkTypes.Server.DEFORMABLEMESH_INITIALSTATUS, new EmptyNetMessage());
                _initialrequest = true;
            }
        }

        private void InitialStatusReceived(BaseNetMessage message)
        {
            DeformableTerrainStatusNetMessage deformableData = message as DeformableTerrainStatusNetMessage;
            SetDeformableTerrainStatus(deformableData);
        }
        #endregion

        private void TileModifiedReceived(BaseNetMessage message)
        {
            DeformableTerrainStatusNetMessage realMessage = message as DeformableTerrainStatusNetMessage;
            SetDeformableTerrainStatus(realMessage);
        }

        #region particles

        private void ParticlesDataReceived(BaseNetMessage message)
        {
            ParticlesDataNetMessage realMessage = message as ParticlesDataNetMessage;
            SetParticlesData(realMessage);
            realMessage = null;
        }

        private void SetParticlesData(ParticlesDataNetMessage particleMessage)
        {
            TransformDataCompressor.CompressedTransformsData[] data = particleMessage.Data.transformsData;
            TransformDataCompressor.PositionTransformDataCorrector[] correctors = particleMessage.Data.positionCorrector;
            dataCompressor.ProcessTransformsData(data, correctors, particleMessage.Data.timeStamp);
        }

        #endregion

        #region server_manages_deformation

        /// <summary>
        /// An empty array returns early; otherwise each packed int carries its own terrain id, so
        /// one message can update several terrains.
        /// </summary>
        private void SetDeformableTerrainStatus(DeformableTerrainStatusNetMessage deformableTerrainStatus)
        {
            if (deformableTerrainStatus.Data.VertexesCompressed.Count() == 0) { return; };

            for (int i = 0; i < deformableTerrainStatus.Data.VertexesCompressed.Count(); i++)
            {
                DecompressAndApplyVertexData(deformableTerrainStatus.Data.VertexesCompressed[i]);
            }
        }

        #endregion

        #endregion


        /// <summary>
        /// Resets every terrain known to the Api; backUpVertices is left unchanged.
        /// </summary>
        public void RestoreZoneInitialStatus()
        {
            var terrains = defTerrainsApi.GetTerrains();

            foreach(DeformableTerrain terrain in terrains)
            {
                terrain.Reset();
            }
        }

        /// <summary>
        /// zoneID is not used; the terrain for each entry is taken from the packed value itself.
        /// </summary>
        public void ApplyNetMessageDataToTerrain(int zoneID, int[] compressedData)
        {
            for (int i = 0; i < compressedData.Count(); i++)
            {
                DecompressAndApplyVertexData(compressedData[i]);
            }
        }

        private void OnTileModifiedCompressed(TileModifiedEventArgs e)
        {
            TileModifiedTerrain?.Invoke(this, e);
            e = null;
        }

        #region EventHandlers

        public event EventHandler<TileModifiedEventArgs> TileModifiedTerrain;

        public event EventHandler<DeformableMeshesOperationsService.TileModifiedEventArgs> TileModifiedMesh;
        #endregion

        #region Tiles notification

        /// <summary>
        /// Raises TileModifiedTerrain locally with the current batch packed, regardless of whether
        /// the initial status was sent; tileindex is not used.
        /// </summary>
        public void NotifyTileModified(int zoneid, int tileindex)
        {
            DeformableTerrainStatusData resultados = new DeformableTerrainStatusData();
            resultados = GetDeformableTerrainStatus(false);

            OnTileModifiedCompressed(new TileModifiedEventArgs(resultados.VertexesCompressed));
        }

        #endregion

        #region utils
        /// <summary>
        /// Places the terrain id in the last decimal digit, so vertex 1234 on terrain 3 gives
        /// 12343; an id of 10 or more logs an error and returns -1.
        /// </summary>
        private int MergeVertexIndexAndTerrainId(int vertexIndex, int terrainId)
        {
            if (terrainId >= terrainIdDataSize)
            {
                Debug.LogError("El ID de un DeformableTerrain es mayor que " + (terrainIdDataSize));
                return -1;
            }
            return (vertexIndex * (terrainIdDataSize) + terrainId);
        }

        /// <summary>
        /// Inverse of the merge: 12343 splits into vertex 1234 and terrain 3. The division is
        /// already integer, so the floor changes nothing for non-negative values.
        /// </summary>
        private void SplitVertexIndexAndTerrainId(int vertexPlusId, out int vertexId, out int zoneId)
        {
            vertexId = Mathf.FloorToInt((vertexPlusId / (terrainIdDataSize)));
            zoneId = (vertexPlusId % (terrainIdDataSize));
        }

        /// <summary>
        /// Produces one packed int per input entry, in the same order. The terrain is looked up
        /// only when the id differs from the previous entry, so lists grouped by terrain need fewer
        /// lookups.
        /// </summary>
        private int[] GetCompressedData(List<int> verticesIndex)
        {
            int[] compressed = new int[verticesIndex.Count];

            int xIndex = 0;

            int zIndex = 0;
            float height = 0;
            int verticeNumber = 0;
            int terrainId = 0;
            int lastTerrainId = -1;
            for (int i = 0; i < verticesIndex.Count; i++)
            {
                SplitVertexIndexAndTerrainId(verticesIndex[i], out verticeNumber, out terrainId);

                if (lastTerrainId != terrainId)
                {
                     currentTerrain = defTerrainsApi.GetTerrain(terrainId);
                    lastTerrainId = terrainId;
                }

                currentTerrain.FromOneToTwoDimensionIndex(verticeNumber, out xIndex, out zIndex);
                height = currentTerrain.GetHeight(xIndex, zIndex, true, false);
                compressed[i] = CompressVertexData(verticesIndex[i], height);
            }

            return compressed;
        }

        /// <summary>
        /// Appends three decimal digits of height: the height is scaled by 1000, clamped to 0..999
        /// and floored, so 0.5678 on merged id 12343 gives 12343567; heights of 0.999 or more
        /// become 999, and negative heights become 0.
        /// </summary>
        private int CompressVertexData(int vertexIndex, float newHeight)
        {
            vertexIndex *= heightPrecisionOnNet;
            int compressedHeight = Mathf.FloorToInt(Mathf.Clamp(newHeight * heightPrecisionOnNet, 0, heightPrecisionOnNet - 1));
            return vertexIndex + compressedHeight;
        }

        /// <summary>
        /// Reverses CompressVertexData: 12343567 gives merged id 12343 and height 567/1000 = 0.567,
        /// which splits into vertex 1234 on terrain 3, and that 2D sample is set to the height.
        /// </summary>
        public void DecompressAndApplyVertexData (int compressedData)
        {
            // A terrain of over about 214k samples (513x513) carries the vertex past int's sign bit: the compressed value is read unsigned.
            int fullVertexPlusTerrainId = (int)((uint)compressedData / heightPrecisionOnNet);
            int decompressedVertexIndex = 0;
            int terrainId = 0;

            SplitVertexIndexAndTerrainId(fullVertexPlusTerrainId, out decompressedVertexIndex, out terrainId);

            currentTerrain =  defTerrainsApi.GetTerrain(terrainId); 

            int terrainXIndex = 0;
            int terrainZIndex = 0;
            float height = 0;

            currentTerrain.FromOneToTwoDimensionIndex(decompressedVertexIndex, out terrainXIndex, out terrainZIndex);
            height = (float)((uint)compressedData % heightPrecisionOnNet) / heightPrecisionOnNet;

            currentTerrain.SetHeight(terrainXIndex, terrainZIndex, height, true);
        }

        /// <summary>
        /// Adds each id of the current batch that is not yet in backUpVertices; List.Contains makes
        /// each check linear in the backup size.
        /// </summary>
        private void MergeVerticesLists()
        {
            for (int i = 0; i < modifiedVertices.Count; i++)
            {
                if (!backUpVertices.Contains(modifiedVertices[i]))
                {
                    backUpVertices.Add(modifiedVertices[i]);
                }
            }
        }

        #endregion
    }
}
