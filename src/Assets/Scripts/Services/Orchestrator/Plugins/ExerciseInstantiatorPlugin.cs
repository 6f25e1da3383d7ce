/*
 * Creates the exercise state machine when the plugin initializes and removes it on dispose.
 * Initialize instantiates the "ExerciseFSM" prefab from Resources through the Zenject container,
 * so its components receive injection, and keeps the instance. Dispose destroys that instance if
 * present, clears the reference and reports Disposed.
 */
using System;
using TellaDor.HUD;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class ExerciseInstantiatorPlugin : BaseOrchestratorPlugin, IExerciseInstantiatorPlugin
    {
        private const string DefaultFsmName = "ExerciseFSM";

        [Inject]
        private IExerciseConfigurationPlugin _exercieConfigurationPlugin;
        [Inject]
        private DiContainer _container;
        private GameObject exerciseFsmGameObject;

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            exerciseFsmGameObject = _container.InstantiatePrefabResource(DefaultFsmName);
            Initialized();
        }

        public override void Dispose()
        {
            if (exerciseFsmGameObject != null)
            {
                UnityEngine.Object.Destroy(exerciseFsmGameObject);
            }
            exerciseFsmGameObject = null;
            Disposed();
        }
    }
}
