/*
 * On entry, chooses between two events using IsTeachingPlan. True sends ShowTeachingPlanScreen and
 * false sends ShowFreePracticeScreen. The action then finishes at once.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace TellaDor.PlayMaker.Actions
{
    public class SelectConfirmMenuAction : FsmStateAction
    {        
        [Tooltip("The event to send when the exercise is free practice")]
        public FsmEvent ShowFreePracticeScreen;

        [Tooltip("The event to send when the exercise is teaching plan")]
        public FsmEvent ShowTeachingPlanScreen;

        [UIHint(UIHint.FsmBool)]
        public FsmBool IsTeachingPlan;

        public override void OnEnter()
        {
            base.OnEnter();
            Fsm.Event(IsTeachingPlan.Value ? ShowTeachingPlanScreen : ShowFreePracticeScreen);
            Finish();
        }
    }
}
