/*
 * Ordered lists of orchestrator plugin interface types, one per run mode: simulation has eight
 * entries, replay and training manager four each, and debug five. Every list places the exercise
 * configuration plugin before the scene and service loaders, which read its ExerciseParams and
 * ExerciseConfiguration.
 */
using System;
using System.Collections.Generic;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public static class OrchestratorPluginsConfigurations
    {
        /// <summary>
        /// Only simulation has all three network steps: the first comes before configuration, the
        /// second after scene loading, and the third after service loading, ahead of the exercise
        /// state machine.
        /// </summary>
        public static readonly List<Type> SimulationConfiguration = new List<Type>()
        {
            {typeof (INetInitializeFirstStepPlugin)},  //Net
            {typeof (IExerciseConfigurationPlugin)},
            {typeof (IScenesLoaderPlugin)}, //ScenesLoader
            {typeof (INetInitializeSecondStepPlugin)}, //NetInitilaize
            {typeof (ISceneInjectPlugin)}, //SceneInject
            {typeof (IServicesLoaderPlugin)},  //SerivicesLoader
            {typeof (INetInitializeThirdStepPlugin)}, 
            {typeof (IExerciseInstantiatorPlugin)},
        };

        public static readonly List<Type> ReplayConfiguration = new List<Type>()
        {
            {typeof (IExerciseConfigurationPlugin)},
            {typeof (IScenesLoaderPlugin)},
            {typeof (ISceneInjectPlugin)},
            {typeof (IServicesLoaderPlugin)}
        };

        public static readonly List<Type> TrainingManagerConfiguration = new List<Type>()
        {
            {typeof (IExerciseConfigurationPlugin)},
            {typeof (IScenesLoaderPlugin)}, //ScenesLoader
            {typeof (ISceneInjectPlugin)}, //SceneInject
            {typeof (IServicesLoaderPlugin)}, //SerivicesLoader
        };

        /// <summary>
        /// Debug keeps the third network step, which starts the NetAuthorityBehaviour objects, but
        /// not the first two.
        /// </summary>
        public static readonly List<Type> DebugConfiguration = new List<Type>()
        {
            {typeof (IExerciseConfigurationPlugin)},
            {typeof (IScenesLoaderPlugin)}, //ScenesLoader
            {typeof (ISceneInjectPlugin)}, //SceneInject
            {typeof (IServicesLoaderPlugin)}, //SerivicesLoader
            {typeof (INetInitializeThirdStepPlugin)}, //NetInitilaize
        };
    }
}
