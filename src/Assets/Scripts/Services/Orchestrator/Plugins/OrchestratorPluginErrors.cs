namespace TellaDor.Services.Orchestrator.Plugins
{
    public enum OrchestratorPluginErrors
    {
        CONFIGURATION = 1,
        EXECUTION = 2,
    }
}
