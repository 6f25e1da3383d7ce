namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface IScenesLoaderPlugin : IOrchestratorPlugin
    {
    }
}
