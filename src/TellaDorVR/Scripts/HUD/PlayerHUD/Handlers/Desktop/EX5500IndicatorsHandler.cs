/*
 * Draws an indicator panel as filled bars. The fuel bar is fed from the FillRate bus value, and
 * four gauge bars (oil pressure, hydraulic oil, cooling liquid and oil temperature) are fed from
 * fake values inherited from the base handler. Each bar is an image mask whose fillAmount hides
 * part of the bar, so a larger fill shows less. Breakdown events redraw the affected bar at 0, at
 * 1, or back at its fake value. Value-based gauge draws go through DrawFilledBar, which skips
 * drawing while the key is at Run or the initial animation flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;


namespace TellaDor.HUD
{
    public class EX5500IndicatorsHandler : MSPIndicatorsHandler
    {
        private HDES_EX5500_Indicators _descIndicators;

        /// <summary>
        /// Tells DrawFilledBar where its value comes from: the bus object, a fake value, or
        /// neither.
        /// </summary>
        private enum filledBarMode
        {
            databus,
            fakevalue,
            none
        }
        
        /// <summary>
        /// Calling ForceDisplayIndicators(false) after the base call leaves all four gauge bars
        /// fully masked and the indicator images hidden.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descIndicators = GetComponent<HDES_EX5500_Indicators>();

            base.InitializeComponent(screen, descriptor);

            ForceDisplayIndicators(false);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            // Breakdown uses the write subscription, whereas FillRate uses the change
            // subscription.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);

        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        /// <summary>
        /// Redraws the fuel bar from the current FillRate, with 0f passed as the fallback, and
        /// redraws each gauge bar from its fake value. The indicator images are then shown when
        /// state is false and hidden when it is true.
        /// </summary>
        protected override void DisplayIndications(bool state)
        {
            DrawFuelBar(new DataBusObject(DataBusKey.FillRate, this.GetValue<float>(DataBusKey.FillRate, 0f)));
            DrawFilledBar(_descIndicators.oilPressureBar, null, _fakeOilPressure);
            DrawFilledBar(_descIndicators.oilHydrPressureBar, null, _fakeOilHydraPressure);
            DrawFilledBar(_descIndicators.coolingLiqBar, null, _fakeCoolingLiquidTemperature);
            DrawFilledBar(_descIndicators.oilTemperatureBar, null, _fakeOilTempereature);

            foreach (Image image in _descIndicators.indicatorComponents)
            {
                SetActive(image, !state);
            }
        }

        /// <summary>
        /// true empties each gauge mask so the whole bar shows, and false fills it so the bar is
        /// hidden. The fuel bar is not touched here.
        /// </summary>
        protected override void ForceDisplayIndicators(bool state)
        {
            EnableFilledBar(_descIndicators.oilPressureBar, state);
            EnableFilledBar(_descIndicators.oilHydrPressureBar, state);
            EnableFilledBar(_descIndicators.coolingLiqBar, state);
            EnableFilledBar(_descIndicators.oilTemperatureBar, state);


            foreach (Image image in _descIndicators.indicatorComponents)
            {
                SetActive(image, state);
            }
        }

        /// <summary>
        /// -1 marks "no fake value". fakevalue needs a fake value and no bus object, databus needs
        /// a bus object with fakeValue left at -1, and supplying both or neither gives none.
        /// </summary>
        private filledBarMode getBarFillMode(FilledBar bar, DataBusObject dataBusObject = null, float fakeValue = -1f)
        {
            filledBarMode mode = filledBarMode.none;
            if ((dataBusObject == null) && (fakeValue != -1f))
            {
                mode = filledBarMode.fakevalue;
            }
            else if((dataBusObject != null) && (fakeValue == -1f))
            {
                mode = filledBarMode.databus;
            }

            return mode;
        }
        
        /// <summary>
        /// Draws only while the key is not at Run and no initial animation is flagged; otherwise
        /// the bar keeps its last fill. The value is divided by the bar's range and inverted. For
        /// example, with MinValue 0, MaxValue 1 and a fake value of 0.55, scale is 0.55, and 0.45
        /// is passed to MathUtils.Scale together with the 0..1 source range and the bar's
        /// MinRotationValue and MaxRotationValue.
        /// </summary>
        private void DrawFilledBar(FilledBar bar, DataBusObject dataBusObject = null, float fakeValue = -1f)
        {
			filledBarMode mode = getBarFillMode(bar, dataBusObject, fakeValue);


            if (_keyState != IgnitionState.Run && !_isInitialAnimation)
            {
				// Any mode other than databus takes fakeValue.
				var value = mode == filledBarMode.databus ? (float)dataBusObject.Value : fakeValue;
                var minValue = bar.MinValue;
                var maxValue = bar.MaxValue;
                
                var scale = (value) / (maxValue - minValue);

                bar.BarMask.fillAmount = MathUtils.Scale(1 - scale, 0, 1, bar.MinRotationValue, bar.MaxRotationValue);
            }
        }

        private void EnableFilledBar(FilledBar bar, bool state)
        {
            if (state)
                bar.BarMask.fillAmount = 0.0f;
            else
                bar.BarMask.fillAmount = 1.0f;
        }

        /// <summary>
        /// FillRate is used directly as a 0..1 fraction, with no range lookup and no ignition gate.
        /// A fill rate of 0.3 sets the mask to 0.7, hiding 70% of the fuel bar.
        /// </summary>
        private void DrawFuelBar(DataBusObject dataBusObject)
        {
            _descIndicators.fuelBarMask.fillAmount = 1.0f - (float) dataBusObject.Value;
        }

        /// <summary>
        /// Bus values that are not a Breakdown are ignored. Low oil pressure and missing cooling
        /// feedback draw their bar at 0, the high-temperature breakdowns draw theirs at 1, and
        /// recovery redraws the fake value. Every draw passes through DrawFilledBar's ignition
        /// gate. Both cooling breakdowns share coolingLiqBar, and the hydraulic oil temperature
        /// breakdown drives oilHydrPressureBar.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is Breakdown)
            {
                var state = ((Breakdown) dataBusObject.Value).IsBrokenDown;
                
                // LOW OIL PRESSURE
                if (((Breakdown) dataBusObject.Value).Id == Id.LowMotorOilPreassure)
                {
                    if (state)
                    {
                        // Passing 0 with a null bus object selects fakevalue mode, so 0 is drawn
                        // rather than treated as missing.
                        DrawFilledBar(_descIndicators.oilPressureBar, null, 0);
                    }

                    if (!state)
                    {
                        DrawFilledBar(_descIndicators.oilPressureBar, null, _fakeOilPressure);
                    }
                }
                
                // MISSING COOLING LIQUID TEMPERATURE FEEDBACK
                if (((Breakdown) dataBusObject.Value).Id == Id.MissingCoolingLiquidTemperatureFeedback)
                {
                    if (state)
                    {
                        DrawFilledBar(_descIndicators.coolingLiqBar, null, 0);
                    }

                    if (!state)
                    {
                        DrawFilledBar(_descIndicators.coolingLiqBar, null, _fakeCoolingLiquidTemperature);
                    }
                }
                
                // HIGH HYDRAULIC OIL TEMPERATURE
                if (((Breakdown) dataBusObject.Value).Id == Id.HighHydraulicOilTemperature)
                {
                    if (state)
                    {
                        DrawFilledBar(_descIndicators.oilHydrPressureBar, null, 1f);
                    }

                    if (!state)
                    {
                        DrawFilledBar(_descIndicators.oilHydrPressureBar, null, _fakeOilHydraPressure);
                    }
                }
                
                // HIGH COOLING LIQUID TEMPERATURE
                if (((Breakdown) dataBusObject.Value).Id == Id.HighCoolingLiquidTemperature)
                {
                    if (state)
                    {
                        DrawFilledBar(_descIndicators.coolingLiqBar, null, 1f);
                    }

                    if (!state)
                    {
                        DrawFilledBar(_descIndicators.coolingLiqBar, null, _fakeCoolingLiquidTemperature);
                    }
                }
                
                // HIGH OIL TEMPERATURE
                if (((Breakdown) dataBusObject.Value).Id == Id.HighMotorOilTemperature)
                {
                    if (state)
                    {
                        DrawFilledBar(_descIndicators.oilTemperatureBar, null, 1f);
                    }

                    if (!state)
                    {
                        DrawFilledBar(_descIndicators.oilTemperatureBar, null, _fakeOilTempereature);
                    }
                }
            }
        }
    }
}
