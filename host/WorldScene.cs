using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AwesomeTechnologies.VegetationStudio;
using AwesomeTechnologies.VegetationSystem;
using Core.CullingSystem;
using Core.CullingSystem.Behaviours;
using minimap;
using ResourceSystem.AssetBundleSystem;
using TellaDor.Cargo;
using TellaDor.Services;
using TellaDor.Services.DeformableTerrains;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using TellaDor.Services.SceneryService;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using StandInEngine = UnityEngine.StandIn.Engine;
using static Host.Fields;

namespace Host
{
    /// <summary>
    /// The world of the exercises in its plainest working form: the scenery presets asset (ScenesData), the prefabs of
    /// the environment's installer, and the content of each scenery's scene, built when the scene is loaded (Unity:
    /// the scene's objects): its SceneryData, its sky (EnviroSky), its vegetation, its roads and the props that a
    /// respawn puts back.
    /// </summary>
    public static partial class WorldScene
    {
        /// <summary>The sky's weather presets, by weather and intensity (EnviroSkySetting), and their fog.</summary>
        private static readonly List<EnviroSkySetting.WeatherPreset> WeatherPresets = new List<EnviroSkySetting.WeatherPreset>();

        /// <summary>The project's layer of the ground (what the crossing entities stand on).</summary>
        public const int GroundLayer = 12;

        public static void Build(SimulatorInstaller simulatorInstaller, EnvironmentInstaller installer)
        {
            LayerMask.SetLayerName(GroundLayer, "P_Ground");
            var building = StandInEngine.BuildingAsset;
            StandInEngine.BuildingAsset = true;
            try
            {
                installer.scenesData = ScenesData();
                installer.groundMaterialManager = GroundMaterialManager();
                installer.minimap = Minimap();
                installer.deformableTerrainService = DeformableTerrainService();
                installer.deformableMeshesService = DeformableMeshesService();
                simulatorInstaller.AssetBundleSystemPrefab = AssetBundleSystem();
                Bundles();
            }
            finally
            {
                StandInEngine.BuildingAsset = building;
            }

            SceneManager.sceneLoaded -= BuildScenery;
            SceneManager.sceneLoaded += BuildScenery;
        }

        #region Presets

        /// <summary>
        /// The DEFAULT scenery's presets: the environment's (one modifier preset for each kind, of its own class), the
        /// sky's, the traffic's, the post-processing's, the shadows' and the vegetation's.
        /// </summary>
        private static ScenesData ScenesData()
        {
            var environment = ScriptableObject.CreateInstance<EnvironmentSetting>();
            foreach (EnvironmentParams.TModifiers modifier in Enum.GetValues(typeof(EnvironmentParams.TModifiers)))
            {
                if (modifier != EnvironmentParams.TModifiers.NONE)
                {
                    environment.Setting[modifier] = Modifier(modifier);
                }
            }

            var vegetation = ScriptableObject.CreateInstance<VegetationSetting>();
            vegetation.Setting[new VegetationSetting.VegetationKey(EnvironmentParams.TIntensity.NONE)] = 0f;
            vegetation.Setting[new VegetationSetting.VegetationKey(EnvironmentParams.TIntensity.LOW)] = 0.3f;
            vegetation.Setting[new VegetationSetting.VegetationKey(EnvironmentParams.TIntensity.MODERATE)] = 0.6f;
            vegetation.Setting[new VegetationSetting.VegetationKey(EnvironmentParams.TIntensity.HIGH)] = 1f;
            vegetation.simulationDensity = new VegetationSetting.VegetationDensity { treeDensity = 1f, plantDensity = 1f, grassDensity = 1f };
            vegetation.simulationDistance = new VegetationSetting.VegetationDistance { vegetationDistance = 150f, treeDistance = 800f, billboardDistance = 2000f };
            vegetation.vrDensity = new VegetationSetting.VegetationDensity { treeDensity = 0.6f, plantDensity = 0.5f, grassDensity = 0.4f };
            vegetation.vrDistance = new VegetationSetting.VegetationDistance { vegetationDistance = 80f, treeDistance = 400f, billboardDistance = 1000f };

            var scenes = ScriptableObject.CreateInstance<ScenesData>();
            Set(scenes.Data[0], "_envSetting", environment);
            Set(scenes.Data[0], "_enviroSkySettings", SkySetting());
            Set(scenes.Data[0], "_trafficSetting", ScriptableObject.CreateInstance<TrafficSetting>());
            Set(scenes.Data[0], "_postProcessingSetting", ScriptableObject.CreateInstance<PostProcessingSetting>());
            Set(scenes.Data[0], "_shadowSetting", ScriptableObject.CreateInstance<ShadowSetting>());
            Set(scenes.Data[0], "_vegetationSetting", vegetation);
            return scenes;
        }

        /// <summary>
        /// The preset of a kind of modifier: the fog's adds its own density and what the lights add or take away.
        /// </summary>
        private static ModifierEnvironment Modifier(EnvironmentParams.TModifiers modifier)
        {
            switch (modifier)
            {
                case EnvironmentParams.TModifiers.FOG:
                    var fog = ScriptableObject.CreateInstance<FogModifier>();
                    fog.DensityGlobalList[(int)DensityModifier.BASE] = 0.004f;
                    fog.DensityGlobalList[(int)DensityModifier.ANTIFOG] = 0.001f;
                    fog.DensityGlobalList[(int)DensityModifier.LIGHTS_UP] = 0.0005f;
                    fog.DensityGlobalList[(int)DensityModifier.LIGHTS_LOW] = 0.0002f;
                    return fog;
                case EnvironmentParams.TModifiers.RAINY:
                    return ScriptableObject.CreateInstance<RainyModifier>();
                case EnvironmentParams.TModifiers.ICY:
                    return ScriptableObject.CreateInstance<IcyModifier>();
                case EnvironmentParams.TModifiers.HAIL:
                    return ScriptableObject.CreateInstance<HailModifier>();
                case EnvironmentParams.TModifiers.SNOW:
                    return ScriptableObject.CreateInstance<SnowModifier>();
                case EnvironmentParams.TModifiers.AQUAPLANING:
                    return ScriptableObject.CreateInstance<AquaplaningModifier>();
                case EnvironmentParams.TModifiers.OIL:
                    return ScriptableObject.CreateInstance<OilModifier>();
                case EnvironmentParams.TModifiers.DEGRADED_ASPHALT:
                    return ScriptableObject.CreateInstance<DegradedAsphaltModifier>();
                case EnvironmentParams.TModifiers.ICY_ADHERENCE:
                    return ScriptableObject.CreateInstance<IcyAdherentModifier>();
                default:
                    return ModifierEnvironment.Create(modifier);
            }
        }

        /// <summary>
        /// The sky: a weather preset (with its fog) for each weather, two for the intensities of rain and snow, and the
        /// hour of each time of day.
        /// </summary>
        private static EnviroSkySetting SkySetting()
        {
            WeatherPresets.Clear();
            WeatherPreset("Clear Sky", EnvironmentParams.TWeather.SUNNY, EnvironmentParams.TIntensity.NONE, 0.0001f);
            WeatherPreset("Cloudy", EnvironmentParams.TWeather.CLOUDY, EnvironmentParams.TIntensity.NONE, 0.0003f);
            WeatherPreset("Light Rain", EnvironmentParams.TWeather.RAINY, EnvironmentParams.TIntensity.LOW, 0.0006f);
            WeatherPreset("Heavy Rain", EnvironmentParams.TWeather.RAINY, EnvironmentParams.TIntensity.HIGH, 0.0012f);
            WeatherPreset("Icy", EnvironmentParams.TWeather.ICY, EnvironmentParams.TIntensity.NONE, 0.0004f);
            WeatherPreset("Hail", EnvironmentParams.TWeather.HAIL, EnvironmentParams.TIntensity.NONE, 0.0008f);
            WeatherPreset("Light Snow", EnvironmentParams.TWeather.SNOW, EnvironmentParams.TIntensity.LOW, 0.0008f);
            WeatherPreset("Heavy Snow", EnvironmentParams.TWeather.SNOW, EnvironmentParams.TIntensity.HIGH, 0.0016f);

            var sky = ScriptableObject.CreateInstance<EnviroSkySetting>();
            sky.weatherPresets.AddRange(WeatherPresets);
            sky.daytimeHours.Add(new EnviroSkySetting.DaytimeHour { daytime = EnvironmentParams.TDaytime.DAWN, hour = 7 });
            sky.daytimeHours.Add(new EnviroSkySetting.DaytimeHour { daytime = EnvironmentParams.TDaytime.DAY, hour = 12 });
            sky.daytimeHours.Add(new EnviroSkySetting.DaytimeHour { daytime = EnvironmentParams.TDaytime.DUSK, hour = 19 });
            sky.daytimeHours.Add(new EnviroSkySetting.DaytimeHour { daytime = EnvironmentParams.TDaytime.NIGHT, hour = 23 });
            return sky;
        }

        private static void WeatherPreset(string name, EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity, float fogDensity)
        {
            var preset = ScriptableObject.CreateInstance<EnviroWeatherPreset>();
            preset.name = name;
            preset.fogDensity = fogDensity;
            WeatherPresets.Add(new EnviroSkySetting.WeatherPreset { weather = weather, intensity = intensity, preset = preset });
        }

        #endregion

        #region Prefabs

        /// <summary>
        /// The grounds and wind of a scenery: asphalt (and the degraded asphalt that replaces it), dirt and gravel, each
        /// with its grip in the wet and on ice, and the wind that pushes the vehicles.
        /// </summary>
        private static GameObject GroundMaterialManager()
        {
            var prefab = Resources.CreatePrefab("Environment/GroundMaterialManager");
            var manager = prefab.AddComponent<ExtendedGroundMaterialManager>();
            Ground(manager, "Asphalt", 1f, 0.7f, 0.15f);
            Ground(manager, "DegradedAsphalt", 0.8f, 0.55f, 0.12f);
            Ground(manager, "Dirt", 0.7f, 0.45f, 0.15f);
            Ground(manager, "Gravel", 0.75f, 0.6f, 0.2f);
            prefab.AddComponent<DragForceManager>();
            return prefab;
        }

        private static void Ground(ExtendedGroundMaterialManager manager, string name, float dry, float wet, float icy)
        {
            var ground = manager.GetExtendedGroundMaterial(name);
            ground.weatherData.dryGrip = dry;
            ground.weatherData.wetGrip = wet;
            ground.weatherData.icyGrip = icy;
        }

        /// <summary>
        /// The minimap: its service, its camera (LogicMinimap) and the prefab of its icons (a MinimapItem that draws
        /// an Image).
        /// </summary>
        private static GameObject Minimap()
        {
            var prefab = Resources.CreatePrefab("Minimap/Minimap");
            var service = prefab.AddComponent<MiniMapService>();
            var logic = prefab.AddComponent<LogicMinimap>();
            var camera = new GameObject("MinimapCamera");
            camera.transform.SetParent(prefab.transform);
            logic.MinimapCamera = camera.AddComponent<Camera>();
            var icon = Resources.CreatePrefab("Minimap/MinimapIcon");
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>();
            var item = Resources.CreatePrefab("Minimap/MinimapItem").AddComponent<MinimapItem>();
            Set(item, "_graphicPrefab", icon);
            Set(service, "miniMap", logic);
            Set(service, "itemPrefab", item);
            return prefab;
        }

        /// <summary>
        /// The asset-bundle system of the player: the bundles are in StreamingAssets, whose main bundle holds the
        /// manifest; the map of what each bundle holds is made from the bundles the manifest lists.
        /// </summary>
        private static GameObject AssetBundleSystem()
        {
            var prefab = Resources.CreatePrefab("AssetBundleSystem");
            prefab.AddComponent<AssetBundleManager>();
            prefab.AddComponent<ManifestManager>().manifestPath = "StreamingAssets";
            prefab.AddComponent<AssetBundleMap>().useStreamingAssets = true;
            prefab.AddComponent<LoadManager>();
            prefab.AddComponent<VariantManager>();
            prefab.AddComponent<AssetBundleLoaderRaw>().useStreamingAssets = true;
            return prefab;
        }

        /// <summary>
        /// What the bundle build writes to StreamingAssets: the props of the catalogue (the cone, the pallets a forklift
        /// carries), each scenery's scene (which needs the props) and the main bundle with the manifest.
        /// </summary>
        private static void Bundles()
        {
            var manifest = new AssetBundleManifest { name = "AssetBundleManifest" };
            Bundle(manifest, "props", Assets("Assets/Props",
                Prop<ConeDescriptor>(0.1f, 0.5f),
                Prop<Pallet8PackagesDescriptor>(200f, 1.2f),
                Prop<PalletBarrelsHeavyDescriptor>(800f, 1.1f),
                Prop<PalletBarrelsNormalDescriptor>(400f, 1.1f),
                Prop<PalletPackagesMergedHeavyDescriptor>(900f, 1.2f),
                Prop<PalletPackagesMergedNormalDescriptor>(450f, 1.2f),
                Prop<PalletReelDescriptor>(600f, 1.3f),
                Prop<PalletTallPackagesDescriptor>(500f, 1.8f)));
            Bundle(manifest, "testland", Assets("Assets/Scenes"), new[] { "Assets/Scenes/Testland.unity" }, "props");
            Bundle(manifest, "quarry", Assets("Assets/Scenes"), new[] { "Assets/Scenes/Quarry.unity" }, "props");
            Bundle(manifest, "mine", Assets("Assets/Scenes"), new[] { "Assets/Scenes/Mine.unity" });
            Bundle(manifest, "excavatorrigs", Assets("Assets/Scenes"), new[] { "Assets/Scenes/ExcavatorRigs.unity" });
            AssetBundle.Register(Path.Combine(Application.streamingAssetsPath, "StreamingAssets"), Assets(string.Empty, manifest));
        }

        /// <summary>Assets by their paths in the project: the folder and the asset's name, with its file extension.</summary>
        private static Dictionary<string, UnityEngine.Object> Assets(string folder, params UnityEngine.Object[] assets)
        {
            return assets.ToDictionary(a => Path.Combine(folder, a.name + (a is GameObject ? ".prefab" : ".asset")).Replace('\\', '/'), a => a);
        }

        private static void Bundle(AssetBundleManifest manifest, string name, Dictionary<string, UnityEngine.Object> assets, string[] scenes = null, params string[] dependencies)
        {
            manifest.AddBundle(name, dependencies);
            AssetBundle.Register(Path.Combine(Application.streamingAssetsPath, name), assets, scenes);
        }

        /// <summary>
        /// A prop of the bundles' catalogue, by the name of its prefab.
        /// </summary>
        private static GameObject LoadedProp(string prefabName)
        {
            return AssetBundle.GetAllLoadedAssetBundles().Single(b => b.name == "props").LoadAsset<GameObject>(prefabName);
        }

        /// <summary>
        /// The service of the deformable terrains, with the scenery's cargo accounting beside it.
        /// </summary>
        private static GameObject DeformableTerrainService()
        {
            var prefab = Resources.CreatePrefab("DeformableTerrains/DeformableTerrainService");
            prefab.AddComponent<DeformableTerrainService>();
            prefab.AddComponent<SceneryCargoManager>();
            return prefab;
        }

        /// <summary>
        /// A movable prop of the scenery's catalogue (its descriptor names its prefab, e.g. "ConeAGX_PF"): a body that
        /// can be knocked over and that a respawn puts back (StatefulGODescriptor).
        /// </summary>
        private static GameObject Prop<T>(float mass, float height) where T : Component
        {
            var prefab = new GameObject("Prop");
            var descriptor = prefab.AddComponent<T>() as Tellador.DynamicObject.Descriptors.BaseDynamicObjectDescriptor;
            prefab.name = descriptor.PrefabName;
            prefab.AddComponent<Rigidbody>().mass = mass;
            prefab.AddComponent<BoxCollider>().size = new Vector3(0.3f, height, 0.3f);
            prefab.AddComponent<StatefulGODescriptor>();
            return prefab;
        }

        #endregion

        #region Sceneries

        private static void BuildScenery(Scene scene, LoadSceneMode mode)
        {
            switch (scene.name)
            {
                case "Testland":
                    Testland();
                    break;
                case "Quarry":
                    Quarry();
                    break;
                case "Mine":
                    Mine();
                    break;
                case "ExcavatorRigs":
                    ExcavatorRigs();
                    break;
            }
        }

        /// <summary>
        /// The road scenery: a kilometre of asphalt around the spawn points (its slab under the ground line that the
        /// vehicles ride on, so that a ramp or a blade lowered to the ground does not count it as an obstacle), the sky,
        /// the vegetation, a workshop marked on the minimap, a line of cones beside the road, and an escape lane ahead of
        /// spawn point 4.
        /// </summary>
        private static void Testland()
        {
            var road = new GameObject("Road") { layer = GroundLayer };
            var collider = road.AddComponent<BoxCollider>();
            collider.size = new Vector3(1000f, 0.2f, 1000f);
            collider.center = new Vector3(0f, -0.5f, 0f);
            collider.sharedMaterial = new PhysicMaterial("Asphalt");
            SceneryData(500f, collider.sharedMaterial);
            Sky();
            Vegetation();
            PointOfInterest("Workshop", new Vector3(100f, 0f, 100f), Color.yellow);
            CullingVolume("WorkshopVolume", new Vector3(100f, 5f, 100f), new Vector3(30f, 10f, 30f));
            for (int i = 0; i < 5; i++)
            {
                UnityEngine.Object.Instantiate(LoadedProp("ConeAGX_PF"), new Vector3(-12f, 0f, 20f + 5f * i), Quaternion.identity);
            }

            SceneryFeatures.EscapeLane("TestlandEscapeLane", new Vector3(-260f, 0f, 45f), new Vector3(8f, 0.6f, 50f));
        }

        /// <summary>
        /// A place that the minimap marks with an icon of its colour.
        /// </summary>
        private static void PointOfInterest(string name, Vector3 position, Color color)
        {
            var point = new GameObject(name);
            point.transform.position = position;
            Set(point.AddComponent<PointOfInterestDescriptor>(), "_itemInfo", new bl_MMItemInfo { Position = position, Color = color, Size = 16f });
        }

        /// <summary>
        /// The mass-excavation quarry: a gravel floor, a sand pile that tools dig into and that sand falls on (a
        /// deformable terrain run by the scene's Manager with its particle solver and emitter), the zones where the
        /// material is unloaded (sand, rocks, the crusher; the sand zone's load-weight lights), the zone where the
        /// trainee calls a dumper, spawn points (the third where a hauler tips into the crusher, the fourth where an
        /// excavator's shovel reaches into the sand pile) and a line of cones.
        /// </summary>
        private static void Quarry()
        {
            var floor = new GameObject("QuarryFloor").AddComponent<BoxCollider>();
            floor.size = new Vector3(600f, 0.2f, 600f);
            floor.center = new Vector3(0f, -0.5f, 0f);
            floor.sharedMaterial = new PhysicMaterial("Gravel");
            SceneryData(300f, floor.sharedMaterial, new PhysicMaterial("Dirt"));
            Sky();
            SpawnPoint("Quarry", 1, new Vector3(0f, 0f, -30f), 0f);
            SpawnPoint("Quarry", 2, new Vector3(30f, 0f, -30f), 270f);
            SpawnPoint("Quarry", 3, new Vector3(70f, 0f, 6f), 0f);
            SpawnPoint("Quarry", 4, new Vector3(16f, 0f, 17.75f), 0f);
            DeformableTerrains();
            UnloadZone("SandUnloadZone", new Vector3(50f, 0f, 0f), global::UnloadZone.Sand, 20000f);
            UnloadZone("RockUnloadZone", new Vector3(50f, 0f, 20f), global::UnloadZone.Rocks, 20000f);
            UnloadZone("Crusher", new Vector3(70f, 0f, 0f), global::UnloadZone.Crusher, 0f);
            CullingVolume("CrusherVolume", new Vector3(70f, 6f, 0f), new Vector3(20f, 12f, 20f));
            var call = new GameObject("DumperCallZone");
            call.transform.position = new Vector3(50f, 0f, 40f);
            call.AddComponent<BoxCollider>().isTrigger = true;
            call.AddComponent<DumperCallZoneDescriptor>();
            for (int i = 0; i < 3; i++)
            {
                UnityEngine.Object.Instantiate(LoadedProp("ConeAGX_PF"), new Vector3(-4f, 0f, -20f + 4f * i), Quaternion.identity);
            }
        }

        /// <summary>
        /// The sand pile (a 32 m square terrain from the scenery's origin, 8 m high at most, a mound 4 m high in its
        /// middle), the mouth of a hole into it at its north side, and its Manager (whose sand particles, on their own
        /// layer, live a minute), with the renderer that draws the simulator's sand particles on an instructor's station.
        /// </summary>
        private static void DeformableTerrains()
        {
            var manager = new GameObject("DeformableTerrainsManager") { layer = QuarryMachinery.ParticlesLayer };
            manager.SetActive(false);
            manager.AddComponent<Obi.ObiSolver>().maxParticles = 4096;
            var emitter = manager.AddComponent<Obi.ObiEmitter>();
            emitter.numParticles = 2000;
            emitter.lifespan = 60f;
            emitter.EmitterMaterial = ScriptableObject.CreateInstance<Obi.ObiEmitterMaterial>();
            manager.AddComponent<Manager>();
            var grains = manager.AddComponent<ParticleDataRenderer>();
            grains.particleMesh = new Mesh { name = "SandGrain" };
            grains.particleMaterial = new Material(Shader.Find("Standard")) { name = "Sand" };
            manager.SetActive(true);

            var pile = new GameObject("SandPile");
            pile.SetActive(false);
            var data = new TerrainData { heightmapResolution = 33, size = new Vector3(32f, 8f, 32f) };
            var heights = new float[33, 33];
            for (int z = 0; z < 33; z++)
            {
                for (int x = 0; x < 33; x++)
                {
                    float distance = new Vector2(x - 16, z - 16).magnitude / 8f;
                    heights[z, x] = 0.5f * Mathf.Exp(-distance * distance);
                }
            }

            data.SetHeights(0, 0, heights);
            pile.AddComponent<Terrain>().terrainData = data;
            pile.AddComponent<TerrainCollider>().terrainData = data;
            pile.AddComponent<TerrainWrapper>();
            pile.AddComponent<TerrainRenderer>();
            pile.AddComponent<Obi.ObiCollider>();
            pile.AddComponent<DeformableTerrain>();
            pile.AddComponent<Eroder>();
            pile.AddComponent<MultiTag>().AddTag(Tags.SceneInjectable);
            pile.AddComponent<DeformableTerrainWrapper>();
            pile.SetActive(true);
            SceneryFeatures.TerrainHole("SandPileHole", pile.GetComponent<TerrainCollider>(), new Vector3(16f, 0f, 34f), new Vector3(8f, 5f, 4f));
        }

        /// <summary>
        /// A culling volume (its box) whose building is drawn only while the culling says the volume is seen.
        /// </summary>
        private static void CullingVolume(string name, Vector3 position, Vector3 size)
        {
            var volume = new GameObject(name);
            volume.SetActive(false);
            volume.transform.position = position;
            var box = volume.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            volume.AddComponent<CullingTrigger>();
            var building = new GameObject("Building");
            building.transform.SetParent(volume.transform, false);
            var behaviour = volume.AddComponent<RendererVolumeBehaviour>();
            behaviour.renderer = building.AddComponent<MeshRenderer>();
            volume.AddComponent<Core.CullingSystem.CullingVolume>().behaviours.Add(behaviour);
            volume.SetActive(true);
        }

        private static UnloadZoneContainer UnloadZone(string name, Vector3 position, UnloadZone zone, float cargo)
        {
            var unload = new GameObject(name);
            unload.SetActive(false);
            unload.transform.position = position;
            var trigger = unload.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(10f, 4f, 10f);
            var container = unload.AddComponent<UnloadZoneContainer>();
            container._unloadZone = zone;
            container.zoneCargo = cargo;
            if (zone == global::UnloadZone.Sand)
            {
                var lights = unload.AddComponent<SceneryLoadweightSystem>();
                lights.GreenLight = Light(unload, "GreenLight");
                lights.YellowLight = Light(unload, "YellowLight");
                lights.RedLight = Light(unload, "RedLight");
            }

            unload.SetActive(true);
            return container;
        }

        private static GameObject Light(GameObject parent, string name)
        {
            var light = new GameObject(name);
            light.transform.SetParent(parent.transform, false);
            light.AddComponent<Light>();
            return light;
        }

        private static void SpawnPoint(string scenery, int index, Vector3 position, float heading)
        {
            var point = new GameObject(scenery + "SpawnPoint" + index);
            point.transform.position = position;
            point.transform.rotation = Quaternion.Euler(0f, heading, 0f);
            point.AddComponent<SpawnPointDescriptor>().index = index;
        }

        private static void SceneryData(float radius, params PhysicMaterial[] allowedGrounds)
        {
            var data = new GameObject("SceneryData").AddComponent<SceneryData>();
            data.SceneryRadius = radius;
            data.allowedGrounds = allowedGrounds;
        }

        /// <summary>
        /// The scenery's sky and weather (EnviroSky, the singleton that the environment's bridge and fog drive): its
        /// sun, its weather zone and a clear sky.
        /// </summary>
        private static void Sky()
        {
            var sky = new GameObject("EnviroSky");
            var enviroSky = sky.AddComponent<EnviroSky>();
            var sun = new GameObject("Sun");
            sun.transform.SetParent(sky.transform);
            enviroSky.directVolumeLight = sun.AddComponent<EnviroVolumeLight>();
            enviroSky.directVolumeLight.Light = sun.AddComponent<Light>();
            var zone = new GameObject("EnviroZone");
            zone.transform.SetParent(sky.transform);
            enviroSky.Weather.currentActiveZone = zone.AddComponent<EnviroZone>();
            enviroSky.Weather.currentActiveWeatherPreset = WeatherPresets[0].preset;
        }

        /// <summary>
        /// The scenery's vegetation (Vegetation Studio Pro): one vegetation system.
        /// </summary>
        private static void Vegetation()
        {
            var manager = new GameObject("VegetationStudioManager").AddComponent<VegetationStudioManager>();
            var system = new GameObject("VegetationSystemPro").AddComponent<VegetationSystemPro>();
            system.transform.SetParent(manager.transform);
            manager.VegetationSystemList.Add(system);
        }

        #endregion
    }
}
