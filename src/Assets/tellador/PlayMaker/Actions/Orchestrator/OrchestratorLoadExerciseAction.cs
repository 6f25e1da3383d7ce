/*
 * Starts the scene orchestrator's loading on state entry. When loading completes, it raises
 * StartExerciseEvent and finishes. Exceptions from subscribing or Init are logged, and the action
 * then stays unfinished.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Orchestrator")]
    public class OrchestratorLoadExerciseAction : OrchestratorFsmStateAction
    {
        private readonly string logTag = typeof(OrchestratorLoadExerciseAction).ToString();

        public FsmEvent StartExerciseEvent;

        #region Public Methods

        public override void OnEnter()
        {
            base.OnEnter();
            try
            {
                // Subscribes before Init, so a completion raised during Init is still received.
                orchestrator.OnLoadComplete += HandleOnLoadComplete;
                orchestrator.Init();
            }
            catch (System.Exception ex)
            {
                logger.LogException(ex);
                logger.LogError(logTag, ex.Message);
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void HandleOnLoadComplete()
        {
            // One-shot: removes itself before raising the event.
            orchestrator.OnLoadComplete -= HandleOnLoadComplete;
            Fsm.Event(StartExerciseEvent);
            Finish();
        }

        #endregion Private Methods
    }
}
