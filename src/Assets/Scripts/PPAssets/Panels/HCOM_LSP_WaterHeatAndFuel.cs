/*
 * Updates the water temperature and fuel gauges from the data bus, gated by the ignition state.
 * HandleIgnition stores _keyState, shows or hides the icons and labels, and resets both bars to a
 * fill of 1 when the key is Off. The two bar handlers return early while the key is Off, so
 * readings written during that time are dropped.
 */
using TellaDor.Socrates;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Data = TellaDor.Socrates.DataBus;

namespace TellaDor.HUD
{
    public class HCOM_LSP_WaterHeatAndFuel:TruckPanelHandler
    {
        private static readonly Color WarningColor = Color.HSVToRGB(0f, 76f, 100f);
        private HDES_LSP_WaterHeatAndFuel _descriptor;
        private IgnitionState _keyState;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_LSP_WaterHeatAndFuel)ComponentDescriptor;
        }

        protected override void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.SubscribeOnChangeValue(DataBusKey.MotorWTem, ChangeTemperatureBar);
            databus.SubscribeOnChangeValue(DataBusKey.FillRate, ChangeFuelBar);
        }

        private void HandleIgnition(DataBusObject obj)
        {
            var ignitionKey = (int) obj.Value;
            _keyState = (IgnitionState) ignitionKey;
            var ignitionState = _keyState != IgnitionState.Off;

            SetActive(_descriptor.FuelIcon, ignitionState);
            SetActive(_descriptor.WaterIcon, ignitionState);
            SetImagesActive(_descriptor.LabelImages,ignitionState);

            if (_keyState == IgnitionState.Off)
            {
                // A fill of 1 matches a reading of zero, because both bar handlers invert their
                // value before they assign fillAmount.
                _descriptor.WaterTemperatureBar.fillAmount = 1;
                _descriptor.FuelBar.fillAmount = 1;
            }
        }

        protected override void UnsubscribeToBus()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorWTem, ChangeTemperatureBar);
            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, ChangeFuelBar);
        }

        private void ChangeTemperatureBar(DataBusObject obj){
            if (_keyState==IgnitionState.Off) return;
            var value = (float) obj.Value;
            // The bar fills inversely. With MaxWaterTemperature 120 and a reading of 90, fillValue
            // is 0.75 and fillAmount becomes 0.25.
            var fillValue = value / _descriptor.MaxWaterTemperature;
            _descriptor.WaterTemperatureBar.fillAmount = 1- fillValue;

            // The icon turns to WarningColor only above WaterWarningTemperature. A reading equal
            // to it stays white.
            var warningColor = value > _descriptor.WaterWarningTemperature ? WarningColor : Color.white;
            _descriptor.WaterIcon.color = warningColor;
        }

        private void ChangeFuelBar(DataBusObject obj)
        {
            if (_keyState == IgnitionState.Off) return;

            var value = (float) obj.Value;
            // FillRate is used directly as a fraction, so 0.3 gives a fillAmount of 0.7. Values
            // below FuelWarningLevel colour the icon.
            _descriptor.FuelBar.fillAmount = 1-value;
            var warningColor = value < _descriptor.FuelWarningLevel ? WarningColor : Color.white;
            _descriptor.FuelIcon.color = warningColor;
        }
    }
}
