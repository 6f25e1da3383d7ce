using System;
using TellaDor.ContextData;
using TellaDor.Services.DeformableMeshCollider;
using TellaDor.Services.DeformableTerrains;

namespace TellaDor.Services
{
    /// <summary>
    /// Do-nothing stand-in for the deformable meshes service (bound by FakeMiningOperationInstaller):
    /// ready at once, no meshes, no cargo, no dumpers.
    /// </summary>
    public class FakeDeformableMeshesOperationService : IDeformableMeshesOperationsService
    {
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public event Action IsVehiclePoolReady;
        public event EventHandler<DeformableMeshesOperationsService.TileModifiedEventArgs> TileModifiedMesh;
        public event EventHandler<DeformableTerrainService.TileModifiedEventArgs> TileModifiedTerrain;

        public string ServiceName
        {
            get { return GetType().Name; }
        }

        public bool IsServiceReady { get; private set; }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        public void OnExerciseEndInScene()
        {
        }

        public void FinalizeInScene()
        {
            IsServiceReady = false;
        }

        public DeformableMeshController GetDeformableMeshController()
        {
            return null;
        }

        public ISceneryCargoManager GetCargoManager()
        {
            return null;
        }

        public CargoDumperSpawnerManager GetCargoDumperSpawnerManager()
        {
            return null;
        }

        public RemoteUnloadZone GetRemoteUnloadZone()
        {
            return null;
        }

        public TSTrafficAI SpawnCargoDumper(int laneindex)
        {
            return null;
        }

        public void DisableDumper(object sender)
        {
        }

        public void NetNotifyMeshTileModified(int zoneid, int tileindex)
        {
        }

        public void ApplyNetMessageDataToTerrain(int zoneID, int[] compressedData)
        {
        }

        public void RestoreZoneInitialStatus()
        {
        }

        public void NotifyTileModified(int zoneid, int tileindex)
        {
        }

        public void RegisterTerrain(DeformableTerrain terrain)
        {
        }

        public void UnregisterTerrain(DeformableTerrain terrain)
        {
        }

        public void RegisterTerrainModifier(TerrainModifier modifier)
        {
        }

        public void UnregisterTerrainModifier(TerrainModifier modifier)
        {
        }
    }
}
