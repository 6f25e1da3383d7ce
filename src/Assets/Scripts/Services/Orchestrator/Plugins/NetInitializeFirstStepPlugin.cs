/*
 * Opens the network sequence. Initialize starts a coroutine that checks the network service once
 * per frame until it reports a connection. It then asks the server for the exercise index, waits
 * one second, and reports Initialized through Finish. If no connection ever arrives, the plugin
 * never completes.
 */
using System.Collections.Generic;
using TellaDor.HUD;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class NetInitializeFirstStepPlugin : BaseOrchestratorPlugin, INetInitializeFirstStepPlugin
    {
        [Inject]
        private INetworkService netService;
        [Inject]
        private INetworkMessageService netMessageService;
        [Inject]
        private ICoroutineService coroutineService;

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            coroutineService.StartCoroutine(this, WaitUntilConnected());
        }

        IEnumerator<float> WaitUntilConnected()
        {
            while (!netService.IsConnected())
            {
                yield return CoroutineUtils.WaitForTheNextFrame();
            }

            netMessageService.ClientSendMessageToServer(NetMessageType.AskForExerciseIndex);

            yield return CoroutineUtils.WaitForSeconds(1);
            Finish();
        }

        void Finish()
        {
            // Stops the coroutines registered with this plugin as owner before signaling, so none
            // of them keeps running afterwards.
            coroutineService.StopAllCoroutines(this);
            Initialized();
        }

        public override void Dispose()
        {
            Disposed();
        }
    }
}
