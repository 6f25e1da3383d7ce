using System;
using System.Collections.Generic;
using TellaDor.Services.SceneryService;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Binds the environment of the scene: the scenery presets (SceneryService over the ScenesData asset), the
    /// environment's objects (EnvironmentComponents, made from the prefabs of the Settings), one modifiers manager
    /// for each kind of modifier in the order of EnvironmentParams.TModifiers, and the EnvironmentService (a scene
    /// service: the orchestrator calls its InitializeInScene after the SceneryService's).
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
                    context.Container.Instantiate<ModifiersManager>(new object[] { modifierType })).AsCached();
            }

            // The bridges to the sky and weather renderer are not part of these scripts: the service waits for none.
            Container.Bind<List<IEnvironmentBridgeManager>>().FromInstance(new List<IEnvironmentBridgeManager>());
            Container.BindInterfacesTo<EnvironmentService>().FromNewComponentOnNewGameObject().AsSingle();
        }
    }
}
