namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface IExerciseInstantiatorPlugin : IOrchestratorPlugin
    {
    }
}
