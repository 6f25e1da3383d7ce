/*
 * Runs the third network step. It finds every active NetAuthorityBehaviour in the loaded scenes,
 * such as JALTALORTrafficVehicleGraphicsSync, calls its Start method directly, and reports
 * Initialized within the same call.
 */
using TellaDor.HUD;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class NetInitializeThirdStepPlugin : BaseOrchestratorPlugin, INetInitializeThirdStepPlugin
    {
        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            var players = Object.FindObjectsOfType<NetAuthorityBehaviour>();
            foreach (var netAuthorityBehaviour in players)
            {
                netAuthorityBehaviour.Start();
            }
            Initialized();
        }

        public override void Dispose()
        {
            Disposed();
        }
    }
}
