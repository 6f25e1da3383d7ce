/*
 * Writes whether a bus stop is currently selected into an FSM bool. It does this once on entry, or
 * on every frame when everyFrame is set.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Passengers")]
    public class BusStopSelected : FsmStateAction
    {
        [InjectOptional]
        private IPassengersService passengersService;

        [UIHint(UIHint.FsmBool)]
        public FsmBool isBusStopSelected;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void Reset()
        {
            // Restores the inspector defaults: no bound variable, single run.
            isBusStopSelected = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            DoBusStopSelected();

            // In every-frame mode, the action keeps running so OnUpdate re-evaluates the
            // selection.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoBusStopSelected();
        }

        private void DoBusStopSelected()
        {
            if (ObjectUtil.IsNull(passengersService))
            {
                return;
            }

            // True exactly when the service returns a non-null selected stop.
            isBusStopSelected.Value = passengersService.GetSelectedBusStop() != null;
        }
    }
}
