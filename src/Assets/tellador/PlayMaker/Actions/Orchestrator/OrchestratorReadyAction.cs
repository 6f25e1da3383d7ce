/*
 * Waits for the orchestrator's load to complete, then raises StartExerciseEvent and finishes.
 * Unlike the load action, it does not call Init, so loading must be started elsewhere.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using System;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Orchestrator")]
    public class OrchestratorReadyAction : OrchestratorFsmStateAction
    {
        private readonly string logTag = typeof(OrchestratorReadyAction).ToString();

        public FsmEvent StartExerciseEvent;

        #region Public Methods

        public override void OnEnter()
        {
            base.OnEnter();
            try
            {
                orchestrator.OnLoadComplete += HandleOnLoadComplete;
            }
            catch (Exception ex)
            {
                logger.LogException(ex);
                logger.LogError(logTag, ex.Message);
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void HandleOnLoadComplete()
        {
            // Removes itself first, so one completion triggers at most one event per entry.
            orchestrator.OnLoadComplete -= HandleOnLoadComplete;
            Fsm.Event(StartExerciseEvent);
            Finish();
        }

        #endregion Private Methods
    }
}
