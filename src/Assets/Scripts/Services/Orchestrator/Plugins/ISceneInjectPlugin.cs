namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface ISceneInjectPlugin : IOrchestratorPlugin
    {
    }
}
