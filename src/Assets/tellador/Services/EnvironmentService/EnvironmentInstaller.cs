using System;
using System.Collections.Generic;
using TellaDor.Services.SceneryService;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Binds the environment of the scene: the scenery presets (SceneryService over the ScenesData asset), the
    /// environment's objects (EnvironmentComponents, made from the prefabs of the Settings), one modifiers manager
    /// for each kind of modifier in the order of EnvironmentParams.TModifiers (the fog's own, FogManagerSim, on the
    /// simulator), the bridge to
    /// the scenery's sky (EnviroSkyBridgeManager), the EnvironmentService (a scene service: the orchestrator calls its
    /// InitializeInScene after the SceneryService's), and the physic environment that follows it (grounds and wind:
    /// PhysicEnvironmentService, its ground manager made from groundMaterialManager, the exercise's wind through the
    /// vehicle's IVehicleConfigurationParserService).
    /// </summary>
    public class EnvironmentInstaller : MonoInstaller
    {
        /// <summary>
        /// The prefabs of the environment's objects.
        /// </summary>
        [Serializable]
        public class Settings
        {
            /// <summary>
            /// Prefab of the environment events (holds the DustCloudEnvironment).
            /// </summary>
            public GameObject _envEvents;

            /// <summary>
            /// Prefab of the deformable snow surfaces (root: DeformableSurfaceEnvironment), made when
            /// hasDeformableSurface.
            /// </summary>
            public GameObject _deformableSurface;

            public bool hasDeformableSurface;
        }

        public Settings settings = new Settings();

        /// <summary>
        /// The scenery presets of every scenario and country.
        /// </summary>
        public ScenesData scenesData;

        /// <summary>
        /// Prefab of the grounds and wind of the scenery (ExtendedGroundMaterialManager with its DragForceManager).
        /// </summary>
        public GameObject groundMaterialManager;

        /// <summary>
        /// Prefab of the minimap (MiniMapService with its LogicMinimap camera and its icons' prefab).
        /// </summary>
        public GameObject minimap;

        /// <summary>
        /// Prefab of the deformable terrains' service (DeformableTerrainService with the scenery's SceneryCargoManager
        /// beside it).
        /// </summary>
        public GameObject deformableTerrainService;

        /// <summary>
        /// Prefab of the deformable meshes' service (DeformableMeshesOperationsService, with the piece it adds to each
        /// AI dumper), which serves a scenery of deformable meshes (a mine whose AI dumpers are called to its loading zones).
        /// </summary>
        public GameObject deformableMeshesService;

        public override void InstallBindings()
        {
            Container.BindInstance(settings);
            Container.Bind<ScenesData>().FromInstance(scenesData);
            Container.BindInterfacesTo<SceneryService.SceneryService>().AsSingle();
            Container.BindInterfacesTo<EnvironmentComponents>().AsSingle();

            foreach (EnvironmentParams.TModifiers modifierType in Enum.GetValues(typeof(EnvironmentParams.TModifiers)))
            {
                if (modifierType == EnvironmentParams.TModifiers.NONE)
                {
                    continue;
                }

                Container.Bind<IModifiersManager>().FromMethod(context =>
                {
                    Type managerType = ModifiersManagerType(modifierType, context.Container.Resolve<ISimulatorModes>());
                    return (IModifiersManager)context.Container.Instantiate(managerType,
                        managerType == typeof(ModifiersManager) ? new object[] { modifierType } : new object[0]);
                }).AsCached();
            }

            Container.Bind<IEnvironmentBridgeManager>().To<EnviroSkyBridgeManager>().AsSingle();
            Container.BindInterfacesTo<EnvironmentService>().FromNewComponentOnNewGameObject().AsSingle();

            Container.BindFactory<ExtendedGroundMaterialManager, PhysicEnvironmentService.GroundFactory>().FromComponentInNewPrefab(groundMaterialManager);
            Container.BindInterfacesTo<PhysicEnvironmentService>().FromNewComponentOnNewGameObject().AsSingle();
            InstallWorld();
        }

        /// <summary>
        /// The world of the exercise around the environment: the minimap, and the scenery's deformable terrains (their
        /// Manager, when the scenery has one) with its cargo accounting, or its deformable meshes (the LOD of their zones)
        /// with its cargo accounting and its AI dumpers. The scene services are made with the boot scene, before the exercise
        /// and its scenery are chosen: both services are made, and SceneryDeformablesService gives the calls to the one of
        /// the exercise's scenery.
        /// </summary>
        private void InstallWorld()
        {
            Container.Bind<DeformableMeshCollider.DeformableMeshLODFactory>().AsSingle();
            Container.Bind<IDeformableMeshesOperationsService>().FromMethod(context => new SceneryDeformablesService(
                context.Container.InstantiatePrefabForComponent<DeformableTerrains.DeformableTerrainService>(deformableTerrainService),
                context.Container.InstantiatePrefabForComponent<DeformableMeshesOperationsService>(deformableMeshesService))).AsSingle();
            Container.Bind<ISceneService>().To<IDeformableMeshesOperationsService>().FromResolve();
            Container.BindInterfacesTo<MiniMapService>().FromComponentInNewPrefab(minimap).AsSingle();
        }

        /// <summary>
        /// The manager of a kind of modifier: the fog's is the simulator's where the simulator's own vehicle drives it,
        /// its mirror (FogManagerPI) in a replay, where it follows the lights of the replayed vehicle (the replay
        /// service's GraphicVehicles: the replay's environment starts after it), and on the instructor's station, where
        /// it follows the trainee's vehicle's lights once the vehicle service has it from the network.
        /// </summary>
        private static Type ModifiersManagerType(EnvironmentParams.TModifiers modifierType, ISimulatorModes simulatorModes)
        {
            if (modifierType != EnvironmentParams.TModifiers.FOG)
            {
                return typeof(ModifiersManager);
            }

            return simulatorModes.IsReplayMode() || simulatorModes.IsInstructorMode() ? typeof(FogManagerPI) : typeof(FogManagerSim);
        }
    }
}
