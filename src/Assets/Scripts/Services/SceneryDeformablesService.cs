using System;
using TellaDor.Services.DeformableMeshCollider;
using TellaDor.Services.DeformableTerrains;

namespace TellaDor.Services
{
    /// <summary>
    /// The deformables' service of the exercise's scenery: the deformable meshes' (DeformableMeshesOperationsService) in a
    /// scenery of DeformableMeshZones, such as the Mine, the deformable terrains' (DeformableTerrainService) in any other.
    /// Both are made with the boot scene, before the exercise is chosen; the scenery's one is chosen when the orchestrator
    /// initializes the service in the scene, and takes the calls from then on. Their events reach the subscribers from
    /// either.
    /// </summary>
    public class SceneryDeformablesService : IDeformableMeshesOperationsService
    {
        private readonly IDeformableMeshesOperationsService terrains;
        private readonly IDeformableMeshesOperationsService meshes;
        private IDeformableMeshesOperationsService scenery;

        public SceneryDeformablesService(DeformableTerrainService terrains, DeformableMeshesOperationsService meshes)
        {
            this.terrains = terrains;
            this.meshes = meshes;
            scenery = terrains;
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            scenery = UnityEngine.Object.FindObjectOfType<DeformableMeshZone>() != null ? meshes : terrains;
            scenery.InitializeInScene(exerciseConfiguration);
        }

        public void OnExerciseEndInScene() => scenery.OnExerciseEndInScene();
        public void FinalizeInScene() => scenery.FinalizeInScene();
        public string ServiceName => scenery.ServiceName;
        public bool IsServiceReady => scenery.IsServiceReady;
        public DeformableMeshController GetDeformableMeshController() => scenery.GetDeformableMeshController();
        public ISceneryCargoManager GetCargoManager() => scenery.GetCargoManager();
        public CargoDumperSpawnerManager GetCargoDumperSpawnerManager() => scenery.GetCargoDumperSpawnerManager();
        public RemoteUnloadZone GetRemoteUnloadZone() => scenery.GetRemoteUnloadZone();
        public TSTrafficAI SpawnCargoDumper(int laneindex) => scenery.SpawnCargoDumper(laneindex);
        public void DisableDumper(object sender) => scenery.DisableDumper(sender);
        public void NetNotifyMeshTileModified(int zoneid, int tileindex) => scenery.NetNotifyMeshTileModified(zoneid, tileindex);
        public void ApplyNetMessageDataToTerrain(int zoneID, int[] compressedData) => scenery.ApplyNetMessageDataToTerrain(zoneID, compressedData);
        public void RestoreZoneInitialStatus() => scenery.RestoreZoneInitialStatus();
        public void NotifyTileModified(int zoneid, int tileindex) => scenery.NotifyTileModified(zoneid, tileindex);
        public void RegisterTerrain(DeformableTerrain terrain) => scenery.RegisterTerrain(terrain);
        public void UnregisterTerrain(DeformableTerrain terrain) => scenery.UnregisterTerrain(terrain);
        public void RegisterTerrainModifier(TerrainModifier modifier) => scenery.RegisterTerrainModifier(modifier);
        public void UnregisterTerrainModifier(TerrainModifier modifier) => scenery.UnregisterTerrainModifier(modifier);

        public event ServiceReady OnServiceReady
        {
            add { terrains.OnServiceReady += value; meshes.OnServiceReady += value; }
            remove { terrains.OnServiceReady -= value; meshes.OnServiceReady -= value; }
        }

        public event ServiceInitializationFailed OnServiceFailed
        {
            add { terrains.OnServiceFailed += value; meshes.OnServiceFailed += value; }
            remove { terrains.OnServiceFailed -= value; meshes.OnServiceFailed -= value; }
        }

        public event Action IsVehiclePoolReady
        {
            add { terrains.IsVehiclePoolReady += value; meshes.IsVehiclePoolReady += value; }
            remove { terrains.IsVehiclePoolReady -= value; meshes.IsVehiclePoolReady -= value; }
        }

        public event EventHandler<DeformableMeshesOperationsService.TileModifiedEventArgs> TileModifiedMesh
        {
            add { terrains.TileModifiedMesh += value; meshes.TileModifiedMesh += value; }
            remove { terrains.TileModifiedMesh -= value; meshes.TileModifiedMesh -= value; }
        }

        public event EventHandler<DeformableTerrainService.TileModifiedEventArgs> TileModifiedTerrain
        {
            add { terrains.TileModifiedTerrain += value; meshes.TileModifiedTerrain += value; }
            remove { terrains.TileModifiedTerrain -= value; meshes.TileModifiedTerrain -= value; }
        }
    }
}
