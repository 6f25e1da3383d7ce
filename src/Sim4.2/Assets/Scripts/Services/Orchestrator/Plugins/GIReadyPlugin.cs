/*
 * Holds the orchestrator back until Unity's realtime global illumination has converged. A
 * coroutine checks DynamicGI.isConverged every 0.1 seconds and reports Initialized on the first
 * true reading, so a scene whose GI never converges keeps the plugin waiting.
 */
using System.Collections.Generic;
using TellaDor.HUD;
using UnityEngine;
using Object = UnityEngine.Object;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class GIReadyPlugin : BaseOrchestratorPlugin, IGIReadyPlugin
    {
        [Inject]
        private ICoroutineService coroutineService;

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            coroutineService.StartCoroutine(this, WaitUntilGIIsReady());
        }

        private IEnumerator<float> WaitUntilGIIsReady()
        {
            while (!DynamicGI.isConverged)
            {
                yield return CoroutineUtils.WaitForSeconds(0.1f);
            }
            Initialized();
        }

        public override void Dispose()
        {
            Disposed();
        }
    }
}
