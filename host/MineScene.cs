using TellaDor.Services;
using UnityEngine;
using static Host.Fields;

namespace Host
{
    /// <summary>
    /// The mine, a scenery of deformable meshes (run by DeformableMeshesOperationsService, which SceneryDeformablesService
    /// chooses for a scenery of DeformableMeshZones): a gravel floor, spawn points (the second inside the loading zone,
    /// the third there for a machine whose front is its shovel's reach, 9.75 m on)
    /// and the loading zone where the trainee calls an AI dumper with the horn (DumperCallZoneDescriptor, a trigger
    /// observed by RigidBodyObservable): the dumper comes on the traffic's lane 0, whose start is the loading place beside
    /// the zone, and leaves along it to its dead end, 100 m on; the security trigger around the loading place; the road
    /// roller's zone of deformable tiles ahead of the first spawn point, the wheel loader's sand pile of tiles there, the
    /// excavator's ahead of the second one and a sand unload zone 40 m on from the first.
    /// </summary>
    public static partial class WorldScene
    {
        /// <summary>The loading place of the mine's dumpers: the start of lane 0.</summary>
        public static readonly Vector3 MineLoadingPlace = new Vector3(8f, 0f, 20f);

        /// <summary>
        /// The service of the deformable meshes, with the piece it adds to each AI dumper: the dump box (a trigger over
        /// the chassis that counts the material loaded in it, up to 40 t).
        /// </summary>
        private static GameObject DeformableMeshesService()
        {
            var box = Resources.CreatePrefab("DeformableMeshes/DumperBox");
            var trigger = box.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(2.5f, 1.5f, 4f);
            trigger.center = new Vector3(0f, 2f, -0.5f);
            box.AddComponent<UnloadZoneContainer>().zoneCargo = 40000f;
            var prefab = Resources.CreatePrefab("DeformableMeshes/DeformableMeshesOperationsService");
            prefab.AddComponent<DeformableMeshesOperationsService>().AdditionalNPCPiece = box;
            return prefab;
        }

        private static void Mine()
        {
            var floor = new GameObject("MineFloor").AddComponent<BoxCollider>();
            floor.size = new Vector3(400f, 0.2f, 400f);
            floor.center = new Vector3(0f, -0.5f, 0f);
            floor.sharedMaterial = new PhysicMaterial("Gravel");
            SceneryData(200f, floor.sharedMaterial);
            Sky();
            SpawnPoint("Mine", 1, new Vector3(-30f, 0f, 0f), 0f);
            SpawnPoint("Mine", 2, new Vector3(-2f, 0f, 20f), 0f);
            SpawnPoint("Mine", 3, new Vector3(-2f, 0f, 29.75f), 0f);

            var lanes = new GameObject("TrafficNetwork").AddComponent<TSMainManager>();
            var lane = new TSLaneInfo { conectorA = MineLoadingPlace, conectorB = MineLoadingPlace + Vector3.forward * 100f, laneWidth = 4f, maxSpeed = 30f, connectors = new TSLaneConnector[0] };
            lane.points = new TSPoints[21];
            for (int i = 0; i <= 20; i++)
            {
                lane.points[i] = new TSPoints(MineLoadingPlace + Vector3.forward * (5f * i));
            }

            lane.UpdateDistances();
            lanes.lanes = new[] { lane };
            var spawner = new GameObject("TrafficSpawner").AddComponent<SMKTrafficSpawner>();
            spawner.manager = lanes;
            spawner.amount = 0;
            spawner.totalAmountOfCars = 0;
            Object.FindObjectOfType<SceneryData>().trafficSpawner = spawner;

            var security = SceneryFeatures.Trigger("DumperSecurityZone", MineLoadingPlace, new Vector3(6f, 4f, 10f)).AddComponent<RigidBodyObservable>();
            var call = SceneryFeatures.Trigger("DumperCallZone", new Vector3(0f, 0f, 20f), new Vector3(12f, 4f, 12f));
            var zone = call.AddComponent<DumperCallZoneDescriptor>();
            zone.LaneID = 0;
            zone.securityTrigger = security;
            zone.dumperType = DumperType.Sand;
            RollerZone();
            // The CAT_950M's (MinePractice), level at 1.2 m, whose corner is 4 m left of and 0.8 m behind spawn point 1, where
            // the loader's bucket, boom lowered, reaches into it; the HITACHI_EX5500's, 2.4 m high, ahead of spawn point 2,
            // whose shovel, its arm out, reaches into it and swings to the dumper at the loading place.
            SandPile("LoaderSandPile", 1, new Vector3(-34f, 0f, -0.8f), "CAT_950M", 2f);
            SandPile("ExcavatorSandPile", 2, new Vector3(-14f, 0f, 22f), "HITACHI_EX5500", 4f);
            UnloadZone("MineSandUnloadZone", new Vector3(-30f, 0f, 40f), global::UnloadZone.Sand, 20000f);
        }

        /// <summary>
        /// A sand pile of the vehicle named: a DeformableMeshZone (its id given) of 2 x 2 tiles of 10 m from its corner, level
        /// at 0.6 of its highest.
        /// </summary>
        private static void SandPile(string name, int id, Vector3 corner, string vehicle, float maxHeight)
        {
            var zone = TileZone(name, id, corner, vehicle);
            Set(zone, "_maxHeight", maxHeight);
            var heights = new Texture2D(39, 39);
            for (int y = 0; y < 39; y++)
            {
                for (int x = 0; x < 39; x++)
                {
                    heights.SetPixel(x, y, new Color(0.6f, 0.6f, 0.6f));
                }
            }

            heights.Apply();
            Set(zone, "_heightMap", heights);
        }

        /// <summary>A DeformableMeshZone of 2 x 2 tiles of 10 m (20 x 20 vertices each) from its corner, for the vehicle named,
        /// with its own id in the scene (the replay and the instructor's station find the zone of a tile's heights by it).</summary>
        private static DeformableMeshZone TileZone(string name, int id, Vector3 corner, string vehicle)
        {
            var zoneObject = new GameObject(name);
            zoneObject.transform.position = corner;
            var zone = zoneObject.AddComponent<DeformableMeshZone>();
            zone.Id = id;
            Set(zone, "_numOfTiles", 2);
            Set(zone, "_tileSideSize", 10);
            Set(zone, "_verticesPerTileSide", 20);
            Set(zone, "_vehicleName", vehicle);
            Set(zone, "_tilePrefab", Resources.Load<GameObject>("DeformableMeshes/Tile"));
            return zone;
        }

        /// <summary>
        /// The BOMAG_BW213's ground (MineSteamrollerPractice): a DeformableMeshZone of 2 x 2 tiles of 10 m whose corner is
        /// 3 m left of and 5 m ahead of spawn point 1, so the roller driving straight on rolls the left tiles only. Each tile
        /// (tagged TileMesh, what VehicleSteamroller flattens) has 20 x 20 vertices; the height map is bumpy, 0.2 m and
        /// 0.3 m by turns.
        /// </summary>
        private static void RollerZone()
        {
            var tile = Resources.CreatePrefab("DeformableMeshes/Tile");
            tile.tag = "TileMesh";
            tile.AddComponent<MeshController>();
            var zone = TileZone("RollerZone", 0, new Vector3(-33f, 0f, 5f), "BOMAG_BW213");
            Set(zone, "_maxHeight", 1f);
            var heights = new Texture2D(39, 39);
            for (int y = 0; y < 39; y++)
            {
                for (int x = 0; x < 39; x++)
                {
                    float h = 0.2f + 0.1f * ((x + y) % 2);
                    heights.SetPixel(x, y, new Color(h, h, h));
                }
            }

            heights.Apply();
            Set(zone, "_heightMap", heights);
        }
    }
}
