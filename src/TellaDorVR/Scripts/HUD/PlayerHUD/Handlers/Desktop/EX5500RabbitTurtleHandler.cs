/*
 * Shows a rabbit or a turtle icon for the TurtleMode bus value, after a short intro. The first
 * ignition value other than -1 starts InitialAnimation, which shows both icons for two seconds. It
 * then shows the turtle or the rabbit according to the TurtleMode value read when the icons were
 * forced on. A later -1 hides both icons and stops the intro, and TurtleMode changes are ignored
 * until a key value arrives and while the intro runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    public class EH5500RabbitTurtleHandler : TruckPanelHandler
    {
        
        private HDES_EX5500_RabbitTurtle _descRabbitTurtle;
        
        private bool _isEngineRunning;

        private bool _isInitialAnimation;

        private bool _defaultTurtleState;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descRabbitTurtle = GetComponent<HDES_EX5500_RabbitTurtle>();

            base.InitializeComponent(screen, descriptor);
        }

        protected override void InitDict()
        {
            base.InitDict();
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.TurtleMode, updateModeInPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.TurtleMode, updateModeInPanel);
        }

        /// <summary>
        /// Hiding both icons here also caches the current TurtleMode value in _defaultTurtleState.
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();

            ForceDisplayIndicators(false);
        }

        private void DisplayIndicators(bool state)
        {
            SetActive(_descRabbitTurtle.rabbit, state);
            SetActive(_descRabbitTurtle.turtle, state);
        }

        private void ForceDisplayIndicators(bool state)
        {
            // Every call, with either state, refreshes _defaultTurtleState from the current
            // TurtleMode value, with true passed as the fallback.
            _defaultTurtleState = (bool) new DataBusObject(DataBusKey.TurtleMode,
                this.GetValue<bool>(DataBusKey.TurtleMode, true)).Value;
            SetActive(_descRabbitTurtle.rabbit, state);
            SetActive(_descRabbitTurtle.turtle, state);
        }

        /// <summary>
        /// -1 means no ignition value has been taken yet. The field starts at -1 and returns to it
        /// whenever the bus sends -1.
        /// </summary>
        private int _keyState = -1;

        /// <summary>
        /// Only a change from -1 to another value starts the intro, and only a change back to -1
        /// stops it; other ignition values just update _keyState. The coroutine is started and
        /// stopped by name, so both strings must match the method name.
        /// </summary>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int) dataBusObject.Value;
                if (_keyState != -1)
                    StartCoroutine("InitialAnimation", 2.0f);
            }
            else if(_keyState != -1)
            {
                _keyState = (int) dataBusObject.Value;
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
            _isInitialAnimation = false;
            SetActive(_descRabbitTurtle.turtle, _defaultTurtleState);
            SetActive(_descRabbitTurtle.rabbit, !_defaultTurtleState);
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool) dataBusObject.Value;
        }

        /// <summary>
        /// This always sets the two icons opposite: the turtle shows when TurtleMode is true, and
        /// the rabbit shows otherwise.
        /// </summary>
        private void updateModeInPanel(DataBusObject dataBusObject)
        {
            if (_keyState == -1 || _isInitialAnimation)
                return;
            var value = (bool) dataBusObject.Value;
            SetActive(_descRabbitTurtle.turtle, value);
            SetActive(_descRabbitTurtle.rabbit, !value);
        }
    }
}
