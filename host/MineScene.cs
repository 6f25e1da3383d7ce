using TellaDor.Services;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The mine, a scenery of deformable meshes (run by DeformableMeshesOperationsService, where the configuration's
    /// EnvironmentInstaller.DeformableMeshesKey is 1): a gravel floor, spawn points (the second inside the loading zone)
    /// and the loading zone where the trainee calls an AI dumper with the horn (DumperCallZoneDescriptor, a trigger
    /// observed by RigidBodyObservable): the dumper comes on the traffic's lane 0, whose start is the loading place beside
    /// the zone, and leaves along it to its dead end, 100 m on; the security trigger around the loading place.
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

            var security = Trigger("DumperSecurityZone", MineLoadingPlace, new Vector3(6f, 4f, 10f)).AddComponent<RigidBodyObservable>();
            var call = Trigger("DumperCallZone", new Vector3(0f, 0f, 20f), new Vector3(12f, 4f, 12f));
            var zone = call.AddComponent<DumperCallZoneDescriptor>();
            zone.LaneID = 0;
            zone.securityTrigger = security;
            zone.dumperType = DumperType.Sand;
        }

        private static GameObject Trigger(string name, Vector3 position, Vector3 size)
        {
            var trigger = new GameObject(name);
            trigger.transform.position = position;
            var box = trigger.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            box.center = new Vector3(0f, size.y / 2f, 0f);
            return trigger;
        }
    }
}
