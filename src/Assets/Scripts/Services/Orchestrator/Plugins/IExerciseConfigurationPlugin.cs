using System.Collections.Generic;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface IExerciseConfigurationPlugin : IOrchestratorPlugin
    {
        IExerciseConfiguration ExerciseConfiguration { get; }

        Dictionary<string, string> ExerciseParams { get; }
    }
}
