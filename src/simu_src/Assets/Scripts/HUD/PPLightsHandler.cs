/*
 * Handles a lights panel's beam, fog, position, warning and blinker lamp images on top of
 * MSPLightsHandler. Six lamps follow the data bus through the shared dictionary and ApplyOnPanel.
 * The two blinkers are absent from that dictionary and subscriptions; Update hands them to
 * CheckBlinkers every frame. DisplayIndicators shows live bus values, while ForceDisplayIndicators
 * sets all eight lamps to one state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class PPLightsHandler : MSPLightsHandler
    {
        private HDES_PP_Lights _descLights;

        /// <summary>
        /// _descLights is assigned before the base call because the overrides below dereference it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLights = this.GetComponent<HDES_PP_Lights>();
            base.InitializeComponent(screen, descriptor);
        }

        /// <summary>
        /// The blinkers are not registered here, so ApplyOnPanel never toggles them.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.BeamLights, _descLights.BeamLights);
            AddSprite(DataBusKey.FrontFogLights, _descLights.FrontFogLights);
            AddSprite(DataBusKey.RearFogLights, _descLights.RearFogLights);
            AddSprite(DataBusKey.WarningLights, _descLights.Warning);
            AddSprite(DataBusKey.FullBeamLights, _descLights.FullBeamLights);
            AddSprite(DataBusKey.PositionLights, _descLights.PositionLights);
        }

        /// <summary>
        /// Every key added here is removed again in UnsubscribeToBus with the same delegate.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
        }

        /// <summary>
        /// Reads all eight lamps from the bus, including the two blinker keys that are not
        /// subscribed.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, this.GetValue<bool>(DataBusKey.BeamLights, state));
            SetActive(_descLights.FrontFogLights, this.GetValue<bool>(DataBusKey.FrontFogLights, state));
            SetActive(_descLights.RearFogLights, this.GetValue<bool>(DataBusKey.RearFogLights, state));
            SetActive(_descLights.FullBeamLights, this.GetValue<bool>(DataBusKey.FullBeamLights, state));
            SetActive(_descLights.PositionLights, this.GetValue<bool>(DataBusKey.PositionLights, state));
            SetActive(_descLights.LeftBlinker, this.GetValue<bool>(DataBusKey.LeftBlinkerLights, state));
            SetActive(_descLights.RightBlinker, this.GetValue<bool>(DataBusKey.RightBlinkerLights, state));
            SetActive(_descLights.Warning, this.GetValue<bool>(DataBusKey.WarningLights, state));
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, state);
            SetActive(_descLights.FrontFogLights, state);
            SetActive(_descLights.RearFogLights, state);
            SetActive(_descLights.FullBeamLights, state);
            SetActive(_descLights.PositionLights, state);
            SetActive(_descLights.LeftBlinker, state);
            SetActive(_descLights.RightBlinker, state);
            SetActive(_descLights.Warning, state);
        }

        /// <summary>
        /// Blinkers are driven every frame here rather than through bus change events.
        /// </summary>
        private void Update()
        {
            CheckBlinkers(_descLights.LeftBlinker, _descLights.RightBlinker);
        }
    }
}
