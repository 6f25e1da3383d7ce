/*
 * Ends the current exercise through the orchestrator when the state is entered, finishing only if
 * the orchestrator was injected and ready; otherwise the action stays unfinished.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Statistics")]
    [Tooltip("Set true FsmBool when a Collision occurs")]
    public class OnExerciseEnd : FsmStateAction
    {
        IOrchestrator orchestrator;

        [Inject]
        public void PostInject(IOrchestrator orchestrator)
        {
            this.orchestrator = orchestrator;
        }

        public override void OnEnter()
        {
            if (ObjectUtil.IsNotNull(orchestrator) && orchestrator.OrchestratorReady)
            {
                orchestrator.InvokeEndExercise();
                Finish();
            }
        }
    }
}
