/*
 * Supplies exercise configuration and parameters from optional Zenject bindings with the ids
 * "testConfiguration" and "testParameters", not from the context service's current exercise. When
 * a binding is absent, its field stays null. Initialize still completes after the context service
 * validates the parameters, so consumers such as ScenesLoaderPlugin may receive null values.
 */
using System.Collections.Generic;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class SceneExerciseConfigurationPlugin : BaseOrchestratorPlugin, IExerciseConfigurationPlugin
    {
        [InjectOptional(Id = "testConfiguration")]
        private IExerciseConfiguration inyectedExerciseConfiguration = null;

        [InjectOptional(Id = "testParameters")]
        private Dictionary<string, string> testParameters = null;

        [Inject]
        private IContextService context;
        public IExerciseConfiguration ExerciseConfiguration { get; private set; }

        public Dictionary<string, string> ExerciseParams { get; private set; }
        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            ExerciseConfiguration = inyectedExerciseConfiguration;
            ExerciseParams = testParameters;
            context.ValidateParameters(ExerciseParams);
            Initialized();
        }

        public override void Dispose()
        {
           Disposed();
        }
    }
}
