namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface INetInitializeFirstStepPlugin : IOrchestratorPlugin
    {
    }
}
