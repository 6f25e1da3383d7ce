/*
 * FSM action that branches on replay mode. It raises IsReplayEvent when the injected simulator
 * modes report replay, raises IsNotReplayEvent in every other mode, then finishes.
 */
using HutongGames.PlayMaker;
using TellaDor.SimulatorModes;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Configuration")]
    public class IsReplayAction : FsmStateAction
    {
        [Inject]
        private ISimulatorModes simMode;

        public FsmEvent IsReplayEvent;
        public FsmEvent IsNotReplayEvent;

        public override void OnEnter()
        {
            if (simMode.IsReplayMode())
                Fsm.Event(IsReplayEvent);
            else 
                Fsm.Event(IsNotReplayEvent);

            Finish();
        }
    }
}
