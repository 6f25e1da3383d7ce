/*
 * FSM action that raises IsPIEvent in instructor mode and IsNotPiEvent in simulation mode, then
 * finishes; in any other mode, such as replay, neither event is sent.
 */
using HutongGames.PlayMaker;
using TellaDor.SimulatorModes;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Configuration")]
    public class IsPIAction : FsmStateAction
    {
        [Inject]
        private ISimulatorModes mode;

        public FsmEvent IsPIEvent;
        public FsmEvent IsNotPiEvent;

        public override void OnEnter()
        {
            if (mode.IsInstructorMode())
                Fsm.Event(IsPIEvent);

            if (mode.IsSimulationMode())
                Fsm.Event(IsNotPiEvent);

            Finish();
        }
    }
}
