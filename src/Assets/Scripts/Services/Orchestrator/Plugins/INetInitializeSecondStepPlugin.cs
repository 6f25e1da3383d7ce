namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface INetInitializeSecondStepPlugin : IOrchestratorPlugin
    {
    }
}
