/*
 * Ends an exercise by notifying the other side of the network session and then finalizing the
 * orchestrator. OnEnter starts a coroutine that sends the leaving message for the current mode,
 * and in simulation mode it also listens for the PI's acknowledgement and closed signals. Timeouts
 * decide when to finalize: with no acknowledgement after 5 s it finalizes at once, and with an
 * acknowledgement it waits 10 s more for the closed signal. Finalization runs through the
 * orchestrator's callback, which unregisters network messages, notifies the global orchestrator
 * and finishes the action. OnExit removes the signal listeners.
 */
using HutongGames.PlayMaker;
using TellaDor.SimulatorModes;
using System.Collections;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Orchestrator")]
    public class OrchestratorFinalizeExerciseAction : OrchestratorFsmStateAction
    {
        private readonly string logTag = typeof(OrchestratorFinalizeExerciseAction).ToString();

        /// <summary>
        /// In seconds. The worst case is 5 s before the acknowledgement check plus 10 s more while
        /// waiting for closure.
        /// </summary>
        private const float WaitDelay = 5.0f;

        [Inject]
        private ISimulatorModes simulatorMode;

        [Inject]
        private Services.INetworkMessageService netMessageService;

        [Inject]
        private Services.GlobalOrchestratorFromList globalOrchestrator;

        /// <summary>
        /// Set by the signal callbacks and read by the coroutine after each wait.
        /// </summary>
        private bool ackReceived;
        private bool piFinished;

        [Inject]
        private readonly PILeavingNetSessionSignal piLeavingSingal;
        [Inject]
        private readonly PIClosedNetSessionSignal piClosedClosedSingal;

        /// <summary>
        /// Kept so OnPIFinished can stop the timeout coroutine.
        /// </summary>
        private Coroutine gameEndCoroutine;

        #region Public Methods

        public override void OnEnter()
        {
            base.OnEnter();
            try
            {
                gameEndCoroutine = StartCoroutine(InitGameEnd());
            }
            catch (System.Exception ex)
            {
                logger.LogException(ex);
                logger.LogError(logTag, ex.Message);
            }
        }

        #endregion Public Methods

        #region Private Methods

        private IEnumerator InitGameEnd()
        {
            // Reset on each entry so flags from an earlier visit do not skip the waits.
            ackReceived = false;
            piFinished = false;

            if (simulatorMode.IsInstructorMode())
            {
                // Instructor mode registers no listeners, so ackReceived stays false and
                // finalization follows the first 5 s wait.
                netMessageService.ClientSendMessageToServer(NetMessageType.InstructorLeavingNetSession);
            }

            if (simulatorMode.IsSimulationMode())
            {
                // Listeners are attached before the message is sent, so a quick reply is not lost.
                piLeavingSingal.Listen(OnPIAck);
                piClosedClosedSingal.Listen(OnPIFinished);
                netMessageService.ClientSendMessageToServer(NetMessageType.PILeavingNetSession);
            }

            yield return new WaitForSeconds(WaitDelay);

            // Example: with no acknowledgement, finalization runs at 5 s. With an acknowledgement
            // but no closed signal, it runs at 15 s.
            if (!ackReceived)
            {
                FinishOrchestrator();
            }
            else
            {
                yield return new WaitForSeconds(WaitDelay);
                yield return new WaitForSeconds(WaitDelay);

                if (!piFinished)
                {
                    FinishOrchestrator();
                }
            }
        }

        private void OnPIAck()
        {
            ackReceived = true;
        }

        private void OnPIFinished()
        {
            piFinished = true;
            // Stops the timeout path, so the closed signal finalizes immediately instead of
            // waiting for the timer.
            StopCoroutine(gameEndCoroutine);
            FinishOrchestrator();
        }

        private void FinishOrchestrator()
        {
            // Finish is deferred until the orchestrator calls back.
            orchestrator.InvokeFinalizeInScene(OnOrchestratorFinalized);
        }

        private void OnOrchestratorFinalized()
        {
            netMessageService.UnregisterRemainingMessages();
            globalOrchestrator.OnBackFromSimulation();
            Finish();
        }

        public override void OnExit()
        {
            base.OnExit();

            // Only simulation mode added listeners, so only simulation mode removes them.
            if (simulatorMode.IsSimulationMode())
            {
                piLeavingSingal.Unlisten(OnPIAck);
                piClosedClosedSingal.Unlisten(OnPIFinished);
            }
        }
        #endregion Private Methods
    }
}
