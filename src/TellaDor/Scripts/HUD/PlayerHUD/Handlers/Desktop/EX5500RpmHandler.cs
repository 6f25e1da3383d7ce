/*
 * Shows an RPM bar through an image mask whose fillAmount hides the unused share of the bar, gated
 * by the ignition key read from the data bus. Turning the key to Drive shows the panel and
 * re-enables the mask after two seconds. Turning it Off stops that sequence and hides the panel
 * again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class EH5000RpmHandler : TruckPanelHandler
    {
        
        private HDES_EH5000_RPM _descriptor;

        private bool _isEngineRunning;
        
        private bool _isInitialAnimation;

        private IgnitionState _keyState;

        private IEngine engine;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = GetComponent<HDES_EH5000_RPM>();
            engine = hpo.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();

            base.InitializeComponent(screen, descriptor);
            
            _isInitialAnimation = false;
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.RPM, ChangeRPMBar);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }
        
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.RPM, ChangeRPMBar);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            EnableRPMPanel(false);
        }

        /// <summary>
        /// The mask stays hidden for the given seconds, so the bar appears full. The mask is then
        /// shown again so RPM updates become visible.
        /// </summary>
        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            EnableRPMPanel(true);
            yield return new WaitForSeconds(seconds);
            SetActive(_descriptor.RPMMask, true);
        }

        /// <summary>
        /// true shows the icon and the speed texts and hides the mask; false does the reverse.
        /// fillAmount is reset to 1 either way, so the mask covers the whole bar whenever it is
        /// next shown, until an RPM value arrives.
        /// </summary>
        private void EnableRPMPanel(bool state)
        {
            SetActive(_descriptor.RPMIcon, state);

            _descriptor.RPMMask.fillAmount = 1.0f;
            SetActive(_descriptor.RPMMask, !state);

            foreach (Text image in _descriptor.kmPerHourImages)
            {
                SetActive(image, state);
            }
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool) dataBusObject.Value;
        }
        /// <summary>
        /// The bus value is an int cast to IgnitionState. Drive starts the animation only when none
        /// is flagged, so repeated Drive values do not restart it. Off stops the animation, hides
        /// the panel and clears the flag so the next Drive plays it again. The coroutine is started
        /// and stopped by its method name.
        /// </summary>
        private void HandleIgnition(DataBusObject obj)
        {
            int value = (int) obj.Value;
            _keyState = (IgnitionState) value;
            if (_keyState == IgnitionState.Drive & !_isInitialAnimation)
            {
                StartCoroutine("InitialAnimation", 2.0f);
                _isInitialAnimation = true;
            }
            else if(_keyState == IgnitionState.Off)
            {
                StopCoroutine("InitialAnimation");
                EnableRPMPanel(false);
                _isInitialAnimation = false;
            }
        }

        /// <summary>
        /// RPM values are ignored while the key is Off. fillAmount is the hidden share of the bar:
        /// with maxRPMValue 2000 and 500 rpm, scale is 0.25 and the mask covers 0.75.
        /// </summary>
        private void ChangeRPMBar(DataBusObject obj)
        {
            if (_keyState == IgnitionState.Off) return;

            var value = (float) obj.Value;
            var scale = value / _descriptor.maxRPMValue;
            
            _descriptor.RPMMask.fillAmount = 1f - scale;
            
        }
        
    }
}
