namespace TellaDor.Services.Orchestrator.Plugins
{
    public delegate void OrchestratorPluginEvent(IOrchestratorPlugin plugin);
}
