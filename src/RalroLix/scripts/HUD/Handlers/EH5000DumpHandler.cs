/*
 * Shows the dump body state on an EH5000 panel. A hoist light is on while floating mode is off,
 * and a DumpUp image is on while the dump-up input action is held. Floating mode comes from the
 * bus, while the dump-up state comes from input service press and release events for one action
 * id. Ignition changes run the shared two-second lights-on animation, after which both images are
 * restored from the stored mode and button state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Services;

namespace TellaDor.HUD
{
    public class EH5000DumpHandler : TruckPanelHandler
    {
        /// <summary>
        /// Injected by Zenject. It must be set before SubscribeToBus runs, since that method
        /// registers the button callbacks on it.
        /// </summary>
        [Inject]
        private IInputService _inputService;

        protected HDES_EH5000_Dump _descDump;
        private bool _isEngineRunning = false;
        private bool _isInitialAnimation = false;
        private int _keyState = -1;
        private DataBusObject _dataBusObject;
        private bool _isDumpMovingUp;
        private bool _isInFloatingMode;
        private const int _dumpUpAction = 394;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descDump = GetComponent<HDES_EH5000_Dump>();

            base.InitializeComponent(screen, descriptor);

            ForceDisplayIndicators(false);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.FloatingMode, UpdateModeInPanel);
            // Press and release both go to UpdateIconInPanel, which reads the button's current
            // state rather than which event fired.
            _inputService.SubscribeButtonPressed(UpdateIconInPanel, _dumpUpAction);
            _inputService.SubscribeButtonReleased(UpdateIconInPanel, _dumpUpAction);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.FloatingMode, UpdateModeInPanel);
            _inputService.UnsubscribeButtonPressed(UpdateIconInPanel, _dumpUpAction);
            _inputService.UnsubscribeButtonReleased(UpdateIconInPanel, _dumpUpAction);
        }

        protected void DisplayIndicators(bool state)
        {
            SetActive(_descDump.HoistLightDumpNotFloating, !state);
            SetActive(_descDump.DumpUp, state);
        }

        protected void ForceDisplayIndicators(bool state)
        {
            SetActive(_descDump.HoistLightDumpNotFloating, state);
            SetActive(_descDump.DumpUp, state);
        }

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;

                if (_keyState != -1)
                {
                    StartCoroutine("InitialAnimation", 2f);
                }
            }
            else
            {
                if (_keyState != -1)
                {
                    _keyState = (int)dataBusObject.Value;

                    if (_keyState == -1)
                    {
                        ForceDisplayIndicators(false);
                        StopCoroutine("InitialAnimation");
                        _isInitialAnimation = false;
                    }
                }
            }
        }

        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;

            ForceDisplayIndicators(true);

            yield return new WaitForSeconds(seconds);

            DisplayIndicators(false);
            _isInitialAnimation = false;

            // The result of DisplayIndicators(false) is overwritten straight away by the stored
            // floating and button state, so changes made during the animation show once it ends.
            SetActive(_descDump.HoistLightDumpNotFloating, !_isInFloatingMode);
            SetActive(_descDump.DumpUp, _isDumpMovingUp);
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        private void UpdateModeInPanel(DataBusObject dataBusObject)
        {
            // While the key is -1 the floating flag is not stored either, so a change made with
            // the key off is not seen until the next bus change.
            if (_keyState == -1)
            {
                return;
            }

            _isInFloatingMode = (bool)dataBusObject.Value;
            SetActive(_descDump.HoistLightDumpNotFloating, !_isInFloatingMode);
        }

        private void UpdateIconInPanel(InputEventData eventData)
        {
            // The held state is stored before the gate, so InitialAnimation can restore it later.
            // The image itself shows only when the engine runs, or the key is at 0, and no
            // animation is active; otherwise it is hidden.
            _isDumpMovingUp = _inputService.GetButton(eventData.GetActionId());

            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                if (!_isInitialAnimation)
                {
                    SetActive(_descDump.DumpUp, _isDumpMovingUp);
                    return;
                }
            }

            SetActive(_descDump.DumpUp, false);
        }
    }
}
