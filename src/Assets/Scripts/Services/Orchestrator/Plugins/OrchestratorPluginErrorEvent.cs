namespace TellaDor.Services.Orchestrator.Plugins
{
    public delegate void OrchestratorPluginErrorEvent(int groupCode, int errorCode, string reason);
}
