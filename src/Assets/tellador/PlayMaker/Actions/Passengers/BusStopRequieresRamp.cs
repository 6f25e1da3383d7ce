/*
 * Writes whether the selected bus stop needs a ramp into an FSM bool. It does this once on entry,
 * or on every frame when everyFrame is set.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Passengers")]
    public class BusStopRequieresRamp : FsmStateAction
    {
        [InjectOptional]
        private IPassengersService passengersService;

        [UIHint(UIHint.FsmBool)]
        public FsmBool requieresRamp;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            // Clears the inspector fields to their defaults: no bound variable, single run.
            requieresRamp = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            DoNeedsRamp();

            // In every-frame mode, the action stays running so OnUpdate keeps refreshing the
            // value.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoNeedsRamp();
        }

        private void DoNeedsRamp()
        {
            // With no passenger service, the variable keeps its previous value.
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            requieresRamp.Value = passengersService.GetSelectedBusStop().RampRequired;
        }
    }
}
