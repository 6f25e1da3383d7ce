/*
 * Runs the second network step within the Initialize call: the network service spawns the scene
 * objects, then marks the client ready, and the plugin reports Initialized at once.
 */
using TellaDor.HUD;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class NetInitializeSecondStepPlugin : BaseOrchestratorPlugin,INetInitializeSecondStepPlugin
    {
        [Inject]
        private INetworkService netService;

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            netService.SpawnSceneObjects();
            netService.SetClientReady();
            Initialized();
        }

        public override void Dispose()
        {
            Disposed();
        }
    }
}
