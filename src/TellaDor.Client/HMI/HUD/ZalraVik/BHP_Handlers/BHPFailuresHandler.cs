/*
 * Shows a truck panel's battery failure and engine oil pressure warning images from their bus
 * values, gated by the ignition key state, where -1 means off. InitDict maps both bus keys to
 * their images so the base ApplyOnPanel can drive them. While the key is -1 or the startup
 * animation is running, updates hide the images instead. When the key leaves -1, both images light
 * for 2 seconds and then each follows its current bus value; turning the key back to -1 hides both
 * and stops the animation.
 */
using System.Collections;
using UnityEngine;

namespace TellaDor.HUD
{
    public class BHPFailuresHandler : TruckPanelHandler
    {
        private int _keyState = -1;
        private HDES_BHP_Failures _descFailures;
        private bool _isEngineRunning;
        private bool _isInitialAnimation;
        
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descFailures = GetComponent<HDES_BHP_Failures>();
            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            // The base subscriptions are kept, and this class adds its own keys on top.
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Starts as engine off with both warnings hidden until the key and bus values arrive.
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }
        
        protected override void InitDict()
        {
            base.InitDict();
            // Registers each image under its key; the else branch of ApplyOnPanel looks the images
            // up by the same key.
            AddSprite(DataBusKey.BatteryFailure, _descFailures.Battery);
            AddSprite(DataBusKey.MotorOilPressure, _descFailures.EngineOilPressureWarning);
        }
        
        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // Example: key 1 after the animation has finished lets the base decide visibility from
            // the value. Key -1, or any update during the animation, hides every image registered
            // for that id.
            if (_keyState!=-1 && !_isInitialAnimation)
            {
                base.ApplyOnPanel(dataBusObject);
            }
            else
            {
                // Only ids registered through AddSprite can be looked up here; both keys
                // subscribed in this class are registered in InitDict.
                foreach (UnityEngine.UI.Image sprite in sprites[dataBusObject.Id])
                {
                    SetActive(sprite, false);
                }
            }
        }
        
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState != -1)
                {
                    // Started by name so StopCoroutine("InitialAnimation") can cancel it when the
                    // key returns to -1.
                    StartCoroutine("InitialAnimation", 2f);
                }
            }
            else if (_keyState != -1)
            {
                // A change between two non -1 states only records the new state.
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
            // Updates are suppressed during the animation, so this step applies the current bus
            // values once it ends.
            DisplayIndicators(false);
            _isInitialAnimation = false;
        }

        private void DisplayIndicators(bool state)
        {
            // Each image follows the value GetValue returns for its key; InitialAnimation passes
            // false as the second argument.
            SetActive(_descFailures.Battery, this.GetValue<bool>(DataBusKey.BatteryFailure, state));
            SetActive(_descFailures.EngineOilPressureWarning, this.GetValue<bool>(DataBusKey.MotorOilPressure, state));
        }
        
        private void ForceDisplayIndicators(bool state) {
            SetActive(_descFailures.Battery, state);
            SetActive(_descFailures.EngineOilPressureWarning, state);
        }
        
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }
    }
}
