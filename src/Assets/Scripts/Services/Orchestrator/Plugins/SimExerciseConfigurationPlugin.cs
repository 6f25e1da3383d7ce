/*
 * Supplies the exercise configuration and original parameters from the context service and
 * validates the parameters. If the configuration is then null, the plugin fails with a
 * CONFIGURATION error and returns without reporting Initialized. Dispose clears both properties.
 */
using System.Collections.Generic;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class SimExerciseConfigurationPlugin : BaseOrchestratorPlugin, IExerciseConfigurationPlugin
    {
        [Inject]
        private IContextService context;
        public IExerciseConfiguration ExerciseConfiguration { get; private set; }

        public Dictionary<string, string> ExerciseParams { get; private set; }
        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            ExerciseConfiguration = context.CurrentExerciseConfiguration;
            ExerciseParams = context.OriginalExerciseParameteres;
            context.ValidateParameters(ExerciseParams);
            // ExerciseParams is assigned before this check, so it stays set even when the plugin
            // fails.
            if (ObjectUtil.IsNull(ExerciseConfiguration))
            {
                Failed((int)OrchestratorPluginErrors.CONFIGURATION, "Configuration is Null");
                return;
            }
            Initialized();
        }

        public override void Dispose()
        {
            ExerciseConfiguration = null;
            ExerciseParams = null;
            Disposed();
        }
    }
}
