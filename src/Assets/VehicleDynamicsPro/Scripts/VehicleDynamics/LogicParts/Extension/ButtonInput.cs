/*
 * Runs a caller-supplied action whenever one configured button is pressed, subscribing in Init and
 * unsubscribing in Dispose.
 */
using TellaDor.Services;
using Rewired;
using System;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class ButtonInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int inputActionId;

        private Action action;

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            inputService.SubscribeButtonPressed(OnButtonPressed, inputActionId);
        }

        public void SetAction(Action action)
        {
            this.action = action;
        }

        private void OnButtonPressed(InputEventData obj)
        {
            // SetAction must be called before the first press, because invoking a null delegate
            // throws NullReferenceException.
            action();
        }

        public override void Dispose()
        {
            inputService.UnsubscribeButtonPressed(OnButtonPressed, inputActionId);
        }
    }
}
