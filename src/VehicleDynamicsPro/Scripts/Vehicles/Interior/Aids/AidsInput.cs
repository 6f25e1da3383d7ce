/*
 * Mirrors four switch-like buttons onto the vehicle's IAids driver aids. Each button is subscribed
 * for both press and release to one handler that re-reads the held state, so the aid follows the
 * switch position. ABS and ASR are active while their buttons are not held; differential lock and
 * ESP are active while held. When the vehicle service reports the vehicle ready, ABS, ASR and
 * differential lock are set from the current button states if overrideWithFirstInput is on.
 */
using Rewired;
using TellaDor.Services;
using VehicleDynamics.Logic;
using Zenject;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class AidsInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int abs = 64;

        [ActionIdProperty(typeof(RewiredActions))]
        public int differentialLock = 67;

        [ActionIdProperty(typeof(RewiredActions))]
        public int esp = 66;

        [ActionIdProperty(typeof(RewiredActions))]
        public int asr = 65;

        public bool overrideWithFirstInput = true;

        private IAids aids;

        /// <summary>
        /// Filled by Zenject injection; Init calls it, so injection must happen before Init.
        /// </summary>
        [Inject] private IVehicleService vehicleService;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);

            aids = v.GetInteriorComponent<IAids>();

            // Because the same handler is subscribed to both edges, a release updates the aid as
            // well as a press.
            inputService.SubscribeButtonPressed(AbsPressed, abs);
            inputService.SubscribeButtonReleased(AbsPressed, abs);

            inputService.SubscribeButtonPressed(DifferentialLockPressed, differentialLock);
            inputService.SubscribeButtonReleased(DifferentialLockPressed, differentialLock);

            inputService.SubscribeButtonPressed(EspPressed, esp);
            inputService.SubscribeButtonReleased(EspPressed, esp);

            inputService.SubscribeButtonPressed(AsrPressed, asr);
            inputService.SubscribeButtonReleased(AsrPressed, asr);

            vehicleService.SubscribeVehicleReady(OverrideWithFirstInput);
        }

        void OverrideWithFirstInput()
        {
            if (CheckIfOverrideWithFirstInput())
            {
                // Sets the aids at vehicle-ready without waiting for a button edge, which the
                // event handlers alone would need.
                aids.SetAbsActive(!inputService.GetButton(abs));
                aids.SetAsrActive(!inputService.GetButton(asr));
                aids.SetDifferentialLockActive(inputService.GetButton(differentialLock));
            }
        }

        private bool CheckIfOverrideWithFirstInput()
        {
            return overrideWithFirstInput;
        }

        private void AbsPressed(InputEventData obj)
        {
            // Inverted: a held ABS button turns ABS off.
            bool active = !inputService.GetButton(abs);
            aids.SetAbsActive(active);
        }

        private void DifferentialLockPressed(InputEventData obj)
        {
            bool active = inputService.GetButton(differentialLock);
            aids.SetDifferentialLockActive(active);
        }

        private void EspPressed(InputEventData obj)
        {
            bool active = inputService.GetButton(esp);
            aids.SetEspActive(active);
        }

        private void AsrPressed(InputEventData obj)
        {
            bool active = !inputService.GetButton(asr);
            aids.SetAsrActive(active);
        }

        public override void Dispose()
        {
            // Null when Init never ran, in which case there are no subscriptions to remove.
            if (inputService == null)
            {
                return;
            }
            inputService.UnsubscribeButtonPressed(AbsPressed, abs);
            inputService.UnsubscribeButtonReleased(AbsPressed, abs);

            inputService.UnsubscribeButtonPressed(DifferentialLockPressed, differentialLock);
            inputService.UnsubscribeButtonReleased(DifferentialLockPressed, differentialLock);

            inputService.UnsubscribeButtonPressed(EspPressed, esp);
            inputService.UnsubscribeButtonReleased(EspPressed, esp);

            inputService.UnsubscribeButtonPressed(AsrPressed, asr);
            inputService.UnsubscribeButtonReleased(AsrPressed, asr);
        }
    }
}
