/*
 * Drives the EH5000 failure warning lamps from the data bus. When the ignition key changes,
 * InitialAnimation runs a two-second lamp test, or every lamp is blanked when the key returns to
 * -1. A breakdown write swaps a white idle icon for its red or amber failure icon and records a
 * flag for that failure. IsAnyFailure combines those flags with the live MotorOilPressure bus
 * value, and while it is true the Caution coroutine blinks the caution lamp until _Caution is
 * cleared. Breakdowns are ignored while the key state is -1.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    public class EH5000FailuresHandler : TruckPanelHandler
    {
        /// <summary>
        /// Lamp set fetched from the same GameObject in InitializeComponent; every display method
        /// dereferences it.
        /// </summary>
        private HDES_EH5000_Failures _descFailures;

        /// <summary>
        /// Last ignition key value seen. -1 is both the start value and the key-off state, so the
        /// first value other than -1 triggers the lamp test.
        /// </summary>
        private int _keyState = -1;
        private bool _isEngineRunning;
        private bool _isCoolingLiquidFailure;
        private bool _LowMotorOilPreassure;
        private bool _isOilTemperatureFailure;
        private bool _isNoFuelFailure;
        private bool _isEngineFailure;
        private bool _isLowTransmissionOilTemperatureFailure;
        private bool _isHighHydraulicOilTemperatureFailure;
        /// <summary>
        /// True while a Caution loop is blinking; setting it false makes that loop exit and switch
        /// the caution lamp off.
        /// </summary>
        private bool _Caution;
        private bool _isInitialAnimation;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descFailures = GetComponent<HDES_EH5000_Failures>();
            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
        }

        /// <summary>
        /// Starts from an engine-stopped state and hides the red lamps. Because _keyState is still
        /// -1 here, ForceDisplayIndicators(false) also hides the white idle icons.
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        /// <summary>
        /// The override has no body, so the base InitDict implementation is not invoked from here.
        /// </summary>
        protected override void InitDict()
        {
        }

        /// <summary>
        /// Panel values are applied while the engine runs, or with the engine stopped when the key
        /// is at 0. In any other state, every image registered for the incoming key is hidden.
        /// </summary>
        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                // Only DumpPosition values that have registered sprites are forwarded to the base
                // panel; other keys only refresh the caution state below.
                if (dataBusObject.Id == DataBusKey.DumpPosition && sprites.ContainsKey(dataBusObject.Id))
                {
                    base.ApplyOnPanel(dataBusObject);
                }
                // Blinking is started only when it is not already running. With no failure,
                // clearing _Caution ends a running Caution loop.
                if (IsAnyFailure() && !_Caution)
                {
                    StartCoroutine("Caution");
                }
                else
                {
                    _Caution = false;
                }
            }
            else
            {
                foreach (Image image in sprites[dataBusObject.Id])
                {
                    SetActive(image, false);
                }
            }
        }

        private bool DumpPosition(DataBusObject dataBusObject)
        {
            return (float)dataBusObject.Value >= 0.05f;
        }

        /// <summary>
        /// Tracks key transitions. Going from -1 to any other value starts the 2-second
        /// InitialAnimation, and going back to -1 hides every lamp and cancels it. Changes between
        /// two values other than -1 only update _keyState.
        /// </summary>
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
            else if (_keyState != -1)
            {
                _keyState = (int)dataBusObject.Value;

                if (_keyState == -1)
                {
                    ForceDisplayIndicators(false);
                    StopCoroutine("InitialAnimation");
                    // Reset here because stopping the coroutine skips the lines after its wait.
                    _isInitialAnimation = false;
                }
            }
        }

        /// <summary>
        /// Lamp test: white icons go off and every red lamp goes on for the given seconds. Then
        /// DisplayIndicators(false) turns the red lamps off and brings the white icons back.
        /// </summary>
        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            DisplayDefaultIndicators(false);
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(seconds);
            _isInitialAnimation = false;
            DisplayIndicators(false);
        }

        /// <summary>
        /// Sets the red lamps to state, with two exceptions: oilPressureRed follows
        /// MotorOilPressure through GetValue, and fuelLevelRed follows the recorded fuel and engine
        /// failure flags. White icons come back when state is false or the key is at 0, and are
        /// hidden when state is true with the key at -1.
        /// </summary>
        private void DisplayIndicators(bool state)
        {
            SetActive(_descFailures.coolingLiquidOverheatingRed, state);
            SetActive(_descFailures.oilPressureRed, GetValue<bool>(DataBusKey.MotorOilPressure, state));
            SetActive(_descFailures.oilTemperatureRed, state);
            SetActive(_descFailures.engineOverHeat, state);
            if (_descFailures.warning != null)
            {
                SetActive(_descFailures.warning, state);
            }
            SetActive(_descFailures.transmissionOilPressureLow, state);
            if (_descFailures.hydraulicOilTempHigh != null)
            {
                SetActive(_descFailures.hydraulicOilTempHigh, state);
            }
            SetActive(_descFailures.fuelLevelRed, _isNoFuelFailure);
            SetActive(_descFailures.fuelLevelRed, _isEngineFailure);
            if (_descFailures.crawlerTension != null)
            {
                SetActive(_descFailures.crawlerTension, state);
            }
            if (_descFailures.hydraulicTempRed != null)
            {
                SetActive(_descFailures.hydraulicTempRed, state);
            }

            if (!state)
            {
                DisplayDefaultIndicators(true);
            }
            else if (_keyState == 0)
            {
                DisplayDefaultIndicators(true);
            }
            else if (_keyState == -1)
            {
                DisplayDefaultIndicators(false);
            }

            // After the lamp test this restarts blinking for any failure recorded meanwhile. With
            // no failure, the caution lamp is set to state.
            if (IsAnyFailure())
            {
                StartCoroutine("Caution");
            }
            else
            {
                _Caution = false;
                if (_descFailures.caution != null)
                {
                    SetActive(_descFailures.caution, state);
                }
            }
        }

        /// <summary>
        /// Each white icon is optional. The amber coolant icon is switched off here whatever state
        /// is, so it is shown only by a MissingCoolingLiquidTemperatureFeedback breakdown.
        /// </summary>
        private void DisplayDefaultIndicators(bool state)
        {
            if (_descFailures.coolingLiquidOverheatingWhite != null)
            {
                SetActive(_descFailures.coolingLiquidOverheatingWhite, state);
            }

            if (_descFailures.oilPressureWhite != null)
            {
                SetActive(_descFailures.oilPressureWhite, state);
            }

            if (_descFailures.oilTemperatureWhite != null)
            {
                SetActive(_descFailures.oilTemperatureWhite, state);
            }

            if (_descFailures.fuelLevelWhite != null)
            {
                SetActive(_descFailures.fuelLevelWhite, state);
            }

            if (_descFailures.coolingLiquidOverheatingAmbar != null)
            {
                SetActive(_descFailures.coolingLiquidOverheatingAmbar, false);
            }

            if (_descFailures.hydraulicTempWhite != null)
            {
                SetActive(_descFailures.hydraulicTempWhite, state);
            }
        }

        /// <summary>
        /// Switches every red lamp and the caution lamp to state without looking at the failure
        /// flags, and clears _Caution so a running Caution loop exits after its current wait.
        /// Turning on hides the white icons. Turning off shows them again only when the key is at
        /// 0.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            if (_descFailures.coolingLiquidOverheatingRed != null)
            {
                SetActive(_descFailures.coolingLiquidOverheatingRed, state);
            }
            if (_descFailures.oilPressureRed != null)
            {
                SetActive(_descFailures.oilPressureRed, state);
            }
            if (_descFailures.oilTemperatureRed != null)
            {
                SetActive(_descFailures.oilTemperatureRed, state);
            }
            if (_descFailures.fuelLevelRed != null)
            {
                SetActive(_descFailures.fuelLevelRed, state);
            }

            if (_descFailures.warning != null)
            {
                SetActive(_descFailures.warning, state);
            }
            SetActive(_descFailures.engineOverHeat, state);
            SetActive(_descFailures.transmissionOilPressureLow, state);

            if (_descFailures.caution != null)
            {
                SetActive(_descFailures.caution, state);
            }

            _Caution = false;

            if (_descFailures.caution != null)
            {
                SetActive(_descFailures.caution, state);
            }

            if (_descFailures.hydraulicTempRed != null)
            {
                SetActive(_descFailures.hydraulicTempRed, state);
            }
            if (_descFailures.crawlerTension != null)
            {
                SetActive(_descFailures.crawlerTension, state);
            }
            if (_descFailures.hydraulicOilTempHigh != null)
            {
                SetActive(_descFailures.hydraulicOilTempHigh, state);
            }

            if (state)
            {
                DisplayDefaultIndicators(false);
            }
            else
            {
                if (_keyState == 0)
                {
                    DisplayDefaultIndicators(true);
                }
                else if (_keyState == -1)
                {
                    DisplayDefaultIndicators(false);
                }
            }
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        /// <summary>
        /// For each matching breakdown Id, the white icon is set to the opposite of IsBrokenDown
        /// and the red or amber icon to IsBrokenDown, so a repair swaps them back.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (_keyState != -1)
            {
                if (dataBusObject.Value is Breakdown)
                {
                    bool state = ((Breakdown)dataBusObject.Value).IsBrokenDown;

                    if (((Breakdown)dataBusObject.Value).Id == Id.HighCoolingLiquidTemperature)
                    {
                        SetActive(_descFailures.coolingLiquidOverheatingWhite, !state);
                        // Both coolant breakdowns share _isCoolingLiquidFailure, so whichever of
                        // the two was written last decides the flag.
                        _isCoolingLiquidFailure = state;
                        SetActive(_descFailures.coolingLiquidOverheatingRed, state);
                    }

                    if (((Breakdown)dataBusObject.Value).Id == Id.MissingCoolingLiquidTemperatureFeedback)
                    {
                        SetActive(_descFailures.coolingLiquidOverheatingWhite, !state);
                        _isCoolingLiquidFailure = state;
                        SetActive(_descFailures.coolingLiquidOverheatingAmbar, state);
                    }

                    if (((Breakdown)dataBusObject.Value).Id == Id.LowMotorOilPreassure)
                    {
                        SetActive(_descFailures.oilPressureWhite, !state);
                        _LowMotorOilPreassure = state;
                        SetActive(_descFailures.oilPressureRed, state);
                    }
                    if (((Breakdown)dataBusObject.Value).Id == Id.HighMotorOilTemperature)
                    {
                        SetActive(_descFailures.oilTemperatureWhite, !state);
                        _isOilTemperatureFailure = state;
                        SetActive(_descFailures.oilTemperatureRed, state);
                    }
                    if (((Breakdown)dataBusObject.Value).Id == Id.NoFuel)
                    {
                        SetActive(_descFailures.fuelLevelWhite, !state);
                        _isNoFuelFailure = state;
                        SetActive(_descFailures.fuelLevelRed, state);
                    }

                    // HighMotorOilTemperature is matched a second time, so one such breakdown
                    // lights both the oil temperature lamp and engineOverHeat.
                    if (((Breakdown)dataBusObject.Value).Id == Id.HighMotorOilTemperature)
                    {
                        _isEngineFailure = state;
                        SetActive(_descFailures.engineOverHeat, state);
                    }

                    if (((Breakdown)dataBusObject.Value).Id == Id.LowTransmissionOilTemperature)
                    {
                        _isLowTransmissionOilTemperatureFailure = state;
                        SetActive(_descFailures.transmissionOilPressureLow, state);
                    }

                    // The hydraulic failure is recorded only when its red lamp exists; otherwise
                    // the flag stays false and does not count in IsAnyFailure.
                    if (((Breakdown)dataBusObject.Value).Id == Id.HighHydraulicOilTemperature && _descFailures.hydraulicTempRed != null)
                    {
                        _isHighHydraulicOilTemperatureFailure = state;
                        SetActive(_descFailures.hydraulicTempRed, state);
                    }
                    if (IsAnyFailure())
                    {
                        StartCoroutine("Caution");
                    }
                    else
                    {
                        _Caution = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the key can be read from the bus and its value is true; an
        /// unreadable key counts as no failure.
        /// </summary>
        private bool TryRead(DataBusKey id)
        {
            if (databus.TryRead(id, out var dataBusObject))
            {
                if ((bool)dataBusObject.Value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// MotorOilPressure is read live from the bus, so it counts as a failure without any
        /// breakdown event.
        /// </summary>
        private bool IsAnyFailure()
        {
            return _isEngineFailure || TryRead(DataBusKey.MotorOilPressure) || _isCoolingLiquidFailure || _LowMotorOilPreassure || _isOilTemperatureFailure || _isNoFuelFailure
                   || _isLowTransmissionOilTemperatureFailure || _isHighHydraulicOilTemperatureFailure;
        }

        /// <summary>
        /// The first pass turns the caution lamp on, and each 0.3 s wait flips it, giving a 0.6 s
        /// on/off cycle. _Caution is checked only after each wait, so clearing it ends blinking
        /// within 0.3 s, and the lamp is then switched off.
        /// </summary>
        private IEnumerator Caution()
        {
            bool lastStatus = false;
            if (_descFailures.caution != null)
            {
                SetActive(_descFailures.caution, false);
            }
            _Caution = true;
            while (_Caution)
            {
                lastStatus = !lastStatus;
                if (_descFailures.caution != null)
                {
                    SetActive(_descFailures.caution, lastStatus);
                }
                yield return new WaitForSeconds(0.3f);
            }
            SetActive(_descFailures.caution, false);
        }

        /// <summary>
        /// A coroutine started by name is stopped by the same string here; InitialAnimation is not
        /// stopped.
        /// </summary>
        private void OnDestroy()
        {
            StopCoroutine("Caution");
        }
    }
}
