using System;
using UnityEngine;
using UnityEngine.Networking;
using TellaDor.Services.DeformableMeshCollider;
using TellaDor.ContextData;

namespace TellaDor.Services
{
	public interface IDeformableMeshesOperationsService : ISceneService
	{

		DeformableMeshController GetDeformableMeshController();
		
		ISceneryCargoManager GetCargoManager();
		
		CargoDumperSpawnerManager GetCargoDumperSpawnerManager();

		RemoteUnloadZone GetRemoteUnloadZone();

		TSTrafficAI SpawnCargoDumper(int laneindex);

		void DisableDumper(System.Object sender);

		/// <summary>
		/// This method and NotifyTileModified both identify a tile by zone ID and tile index.
		/// </summary>
		void NetNotifyMeshTileModified(int zoneid, int tileindex);

		/// <summary>
		/// Terrain data arrives as an int array for a single zone ID.
		/// </summary>
		void ApplyNetMessageDataToTerrain(int zoneID, int[] compressedData);

		void RestoreZoneInitialStatus();

		/// <summary>
		/// IsVehiclePoolReady is an argument-less event, not a flag, so late subscribers miss
		/// earlier raises.
		/// </summary>
		event Action IsVehiclePoolReady;
		/// <summary>
		/// Mesh and terrain tile changes use different event-args types, so each event needs its
		/// own handler.
		/// </summary>
		event EventHandler<DeformableMeshesOperationsService.TileModifiedEventArgs> TileModifiedMesh;
		event EventHandler<DeformableTerrains.DeformableTerrainService.TileModifiedEventArgs> TileModifiedTerrain;
		/// <summary>
		/// Permitira modificar los mapas de terreno y de mesh.
		/// Como los indices de una zona deformable son los mismos un mapa deformable mesh tiene el mismo indice y zoneid que su correspondiente tocado en terrain.
		/// Se puede notificar por separado y acabar concatenando modificaciones.
		/// </summary>
		void NotifyTileModified(int zoneid, int tileindex);

		/// <summary>
		/// Terrains and terrain modifiers each have a Register and Unregister pair.
		/// </summary>
		void RegisterTerrain(DeformableTerrains.DeformableTerrain terrain);

		void UnregisterTerrain(DeformableTerrains.DeformableTerrain terrain);

		void RegisterTerrainModifier(DeformableTerrains.TerrainModifier modifier);

		void UnregisterTerrainModifier(DeformableTerrains.TerrainModifier modifier);
	}
}
