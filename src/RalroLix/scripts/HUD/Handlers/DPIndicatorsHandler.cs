/*
 * Drives a truck panel's bar indicators for fuel, retarder level and four temperature readings, on
 * top of MSPIndicatorsHandler. The fuel and retarder bars redraw whenever their bus keys change.
 * The temperature bars are drawn from constant values, and the water bar switches between 75 and
 * 150 when an overheating breakdown is written to the bus. All bars start hidden.
 * DisplayIndications repaints every bar from the current bus values and the stored water
 * temperature.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    public class DPIndicatorsHandler: MSPIndicatorsHandler
    {
        public HDES_DP_Indicators _descIndicators;
        /// <summary>
        /// Value drawn on the water temperature bar. OnVehicleBreakdown sets it to 150 while an
        /// overheating breakdown is active and back to 75 when it clears, and DisplayIndications
        /// reuses it so that a repaint keeps the current state.
        /// </summary>
        private float fakeWaterTemperature = 75;

        /// <summary>
        /// The descriptor is fetched before the base call, so any override below that the base call
        /// reaches already finds _descIndicators set. The bars are then hidden until something
        /// displays them.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descIndicators = GetComponent<HDES_DP_Indicators>();

            base.InitializeComponent(screen, descriptor);

            ForceDisplayIndicators(false);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            // Each subscription here needs a matching unsubscribe with the same method in
            // UnsubscribeToBus. Breakdown uses the write subscription, so OnVehicleBreakdown runs
            // on every write and not only when the value changes.
            databus.SubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            databus.SubscribeOnChangeValue(DataBusKey.Retarder, DrawRetarderBar);
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            databus.UnsubscribeOnChangeValue(DataBusKey.Retarder, DrawRetarderBar);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void DisplayIndications(bool state)
        {
            // Bus-driven bars are wrapped in a DataBusObject so they take the same draw path as
            // bus callbacks, with 0 when the key holds nothing yet; the temperature bars take
            // fixed values.
            DrawFuelBar(new DataBusObject(DataBusKey.FillRate, GetValue(DataBusKey.FillRate, 0f)));
            DrawWaterTemperatureBarFakeValues(fakeWaterTemperature);
            DrawConverterOilTemperatureBarFakeValues(75f);
            DrawHydraulicOilTemperatureBarFakeValues(75f);
            DrawRetarderBar(new DataBusObject(DataBusKey.Retarder, GetValue(DataBusKey.Retarder, 0)));
            DrawRetarderTemperatureBarFakeValues(75f);
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            EnableBar(_descIndicators.FuelBar.BarComponents, state);
            EnableBar(_descIndicators.WaterTemperatureBar.BarComponents, state);
            EnableBar(_descIndicators.ConverterOilTemperatureBar.BarComponents, state);
            EnableBar(_descIndicators.HydraulicOilTemperatureBar.BarComponents, state);
            EnableBar(_descIndicators.Retarder.BarComponents, state);
            EnableBar(_descIndicators.RetarderOilTemperature.BarComponents, state);
            SetActive(_descIndicators.RetarderIcon, state);
        }

        private void DrawFuelBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.FuelBar);
        }

        private void DrawWaterTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.WaterTemperatureBar);
        }

        private void DrawConverterOilTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.ConverterOilTemperatureBar);
        }

        private void DrawHydraulicOilTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.HydraulicOilTemperatureBar);
        }

        private void DrawRetarderBar(DataBusObject dataBusObject)
        {
            // Draws nothing while _keyState is -1 or the initial animation runs, so the bar keeps
            // whatever the animation or the last draw left.
            if (_keyState != -1 && !_isInitialAnimation)
            {
                int retarderValue = (int)dataBusObject.Value;

                float minRetarderValue = _descIndicators.Retarder.MinValue;
                float maxRetarderValue = _descIndicators.Retarder.MaxValue;

                // The MinValue to MaxValue range is split into equal steps, one per segment, and
                // segment i lights when value minus 1 reaches min plus step times i. With min 0,
                // max 10 and 5 segments the step is 2, so a value of 5 gives 4 and lights segments
                // 0, 1 and 2. The icon test does not depend on i: it lights once the value reaches
                // min plus one step, which is 2 here.
                for (int i = 0; i < _descIndicators.Retarder.BarComponents.Length; i++)
                {
                    SetActive(_descIndicators.Retarder.BarComponents[i], retarderValue - 1 >= ((maxRetarderValue - minRetarderValue) / _descIndicators.Retarder.BarComponents.Length) * i + minRetarderValue);
                    SetActive(_descIndicators.RetarderIcon, retarderValue >= ((maxRetarderValue - minRetarderValue) / _descIndicators.Retarder.BarComponents.Length) + minRetarderValue);
                }
            }
        }

        private void DrawRetarderTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.RetarderOilTemperature);
        }

        private void DrawWaterTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.WaterTemperatureBar);
        }

        private void DrawConverterOilTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.ConverterOilTemperatureBar);
        }

        private void DrawHydraulicOilTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.HydraulicOilTemperatureBar);
        }

        private void DrawRetarderTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.RetarderOilTemperature);
        }

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            // Values that are not a Breakdown are ignored. Any other breakdown still redraws the
            // water bar with the unchanged temperature.
            if (dataBusObject.Value is Breakdown)
            {
                bool set = ((Breakdown)dataBusObject.Value).IsBrokenDown;

                if (((Breakdown)dataBusObject.Value).Id == Id.Overheating)
                {
                    if (set)
                        fakeWaterTemperature = 150f;
                    if (!set)
                        fakeWaterTemperature = 75;
                }

                DrawWaterTemperatureBarFakeValues(fakeWaterTemperature);
            }
        }
    }
}
