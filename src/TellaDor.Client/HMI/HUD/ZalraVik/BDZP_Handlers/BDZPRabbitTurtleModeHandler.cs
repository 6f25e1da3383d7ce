/*
 * Drives a truck panel's fast and slow (rabbit and turtle) idle-mode indicator images from the
 * IdleControl bus value compared with switchModeRatio, and writes the RabbitMode and TurtleMode
 * flags back to the bus. It tracks EngineRunning and the ignition key state, where -1 means the
 * key is off. When the key leaves -1, a 2-second coroutine lights both indicators and then shows
 * the mode for the current IdleControl value. Turning the key back to -1 hides both and stops the
 * coroutine. Mode changes apply only while the engine runs or the key is exactly 0, and never
 * during that startup animation.
 */
using System.Collections;
using UnityEngine;

namespace TellaDor.HUD
{
    public class BDZPRabbitTurtleModeHandler : TruckPanelHandler
    {
        private int _keyState = -1;
        private float switchModeRatio;
        private HDES_BDZP_RabbitTurtleMode _descFunctions;
        private bool _isEngineRunning;
        private bool _isInitialAnimation;
        
        /// <summary>
        /// The descriptor and its switchModeRatio are read before the base initialization runs.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descFunctions = GetComponent<HDES_BDZP_RabbitTurtleMode>();
            switchModeRatio = _descFunctions.switchModeRatio;
            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.IdleControl, SwitchRabbitTurtleMode);
        }

        protected override void UnsubscribeToBus()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.IdleControl, SwitchRabbitTurtleMode);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Starts from an engine-off state with both indicators hidden until bus values arrive.
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }
   
        private void SwitchRabbitTurtleMode(DataBusObject dataBusObject)
        {
            // Example with ratio 0.5: key 0 with the engine off and IdleControl 0.7 shows FastMode
            // and writes RabbitMode true and TurtleMode false. Key 1 with the engine off changes
            // nothing.
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                if (!_isInitialAnimation)
                {
                    // The bus value is unboxed directly, so IdleControl must carry a float.
                    float value = (float)dataBusObject.Value;
                    SetActive(_descFunctions.FastMode, value >= switchModeRatio);
                    SetActive(_descFunctions.SlowMode, value < switchModeRatio);

                    // Both flags are written on every accepted update, and exactly one of them is
                    // true.
                    databus.Write(DataBusKey.RabbitMode, value >= switchModeRatio);
                    databus.Write(DataBusKey.TurtleMode, value < switchModeRatio);
                }
            }

        }

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            // Going from -1 to any other state starts the animation. A change between two non -1
            // states only records the new state. Going back to -1 hides the indicators and cancels
            // the animation.
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState != -1)
                {
                    // The coroutine is started by name so the matching
                    // StopCoroutine("InitialAnimation") call below can stop it.
                    StartCoroutine("InitialAnimation", 2f);
                }
            }
            else if (_keyState != -1)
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

        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(seconds);
            DisplayIndicators(false);
            _isInitialAnimation = false;
        }

        private void DisplayIndicators(bool state)
        {
            // IdleControl changes are ignored during the animation, so reading the bus here
            // catches up to the current value. Only the images change here; the RabbitMode and
            // TurtleMode flags are written only in SwitchRabbitTurtleMode.
            SetActive(_descFunctions.FastMode, databus.Read<float>(DataBusKey.IdleControl) >= switchModeRatio);
            SetActive(_descFunctions.SlowMode, databus.Read<float>(DataBusKey.IdleControl) < switchModeRatio);
        }

        private void ForceDisplayIndicators(bool state) {
            SetActive(_descFunctions.FastMode, state);
            SetActive(_descFunctions.SlowMode, state);
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }
    }
}
