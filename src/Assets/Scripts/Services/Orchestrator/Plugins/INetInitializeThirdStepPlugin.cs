namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface INetInitializeThirdStepPlugin : IOrchestratorPlugin
    {
    }
}
