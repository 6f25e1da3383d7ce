using TellaDor.HUD;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface IOrchestratorPlugin
    {
        event OrchestratorPluginEvent OnPluginInitialized;

        event OrchestratorPluginEvent OnPluginDisposed;

        event OrchestratorPluginErrorEvent OnPluginError;

        void Initialize(IHUDMessage progressMessage);

        void Dispose();
    }
}
