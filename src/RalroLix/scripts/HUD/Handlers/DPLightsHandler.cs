/*
 * Shows the light warning images on a truck panel, on top of MSPLightsHandler. InitDict ties each
 * bus key to its image, so ApplyOnPanel, subscribed for the same keys, can toggle that image when
 * the value changes. Blinkers are not among the bus subscriptions; Update polls them every frame
 * instead. DisplayIndicators reads all seven images from the bus, while ForceDisplayIndicators
 * sets them all to one state.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class DPLightsHandler : MSPLightsHandler
    {
        private HDES_DP_Lights _descLights;

        /// <summary>
        /// _descLights is set before base initialization, so InitDict and the subscription
        /// overrides find it if the base call runs them.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLights = GetComponent<HDES_DP_Lights>();

            base.InitializeComponent(screen, descriptor);
        }

        protected override void InitDict()
        {
            base.InitDict();

            // The pairing is as written: FullBeamLights drives the BeamLights image and BeamLights
            // drives the CrossLights image. DisplayIndicators uses the same pairing.
            AddSprite(DataBusKey.FullBeamLights, _descLights.BeamLights);
            AddSprite(DataBusKey.BeamLights, _descLights.CrossLights);
            AddSprite(DataBusKey.FrontFogLights, _descLights.FrontFogLights);
            AddSprite(DataBusKey.RearFogLights, _descLights.RearFogLights);
            AddSprite(DataBusKey.WarningLights, _descLights.Warning);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
        }

        protected override void DisplayIndicators(bool state)
        {
            // Each image takes its bus value, falling back to state when the key has no value yet.
            SetActive(_descLights.BeamLights, GetValue(DataBusKey.FullBeamLights, state));
            SetActive(_descLights.CrossLights, GetValue(DataBusKey.BeamLights, state));
            SetActive(_descLights.FrontFogLights, GetValue(DataBusKey.FrontFogLights, state));
            SetActive(_descLights.RearFogLights, GetValue(DataBusKey.RearFogLights, state));
            SetActive(_descLights.LeftBlinker, GetValue(DataBusKey.LeftBlinkerLights, state));
            SetActive(_descLights.RightBlinker, GetValue(DataBusKey.RightBlinkerLights, state));
            SetActive(_descLights.Warning, GetValue(DataBusKey.WarningLights, state));
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, state);
            SetActive(_descLights.CrossLights, state);
            SetActive(_descLights.FrontFogLights, state);
            SetActive(_descLights.RearFogLights, state);
            SetActive(_descLights.LeftBlinker, state);
            SetActive(_descLights.RightBlinker, state);
            SetActive(_descLights.Warning, state);
        }

        /// <summary>
        /// Runs every frame as a Unity message. CheckBlinkers gets both blinker images so it can
        /// update them outside the bus callbacks.
        /// </summary>
        private void Update()
        {
            CheckBlinkers(_descLights.LeftBlinker, _descLights.RightBlinker);
        }
    }
}
