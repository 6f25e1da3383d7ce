namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>
    /// Orchestrator step that waits until the realtime global illumination has converged.
    /// </summary>
    public interface IGIReadyPlugin : IOrchestratorPlugin
    {
    }
}
