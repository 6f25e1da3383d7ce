/*
 * Drives four needle gauges (cooling liquid temperature, oil pressure, oil temperature and fuel)
 * by running one Unity coroutine per needle. Each coroutine eases the needle pivot's z rotation
 * toward a target that it reads again on every frame. The cooling and oil targets are random
 * resting values that breakdown events push to 0 or 1, and the fuel target comes from the FillRate
 * bus value. ForceDisplayIndicators, the FillRate handler and the breakdown handler all start
 * needle coroutines, and all of them are recorded in NeedleCoroutines. ForceDisplayIndicators and
 * the FillRate handler call StopNeedleCoroutines before starting a new set. Each needle has an ON
 * and an OFF variant, and DisplayIndications swaps between the two.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Random = UnityEngine.Random;

namespace TellaDor.HUD
{
    public class EH5000NeedleHandler : MSPIndicatorsHandler
    {
        /// <summary>
        /// Every coroutine started by RegisterNeedle or MoveNeedleToValue is added here, so
        /// StopNeedleCoroutines can stop exactly those. Entries are removed only by that method's
        /// Clear, not when a coroutine finishes on its own.
        /// </summary>
        private List<IEnumerator> NeedleCoroutines = new List<IEnumerator>();

        /// <summary>
        /// Holds the needles, their ON/OFF images and the indicator bars. It is assigned in
        /// InitializeComponent and read by the overrides below, so it must be set before they run.
        /// </summary>
        private HDES_EH5000_Needles _descIndicators;

        /// <summary>
        /// Target for the cooling liquid needle, in needle-value units. Coroutines read it through
        /// a lambda on every frame, so assigning it while they run redirects the needle. Breakdowns
        /// set it to 0 or 1; otherwise it lies between 0.5 and 0.6.
        /// </summary>
        private float _fakeCoolingLiquidTemperature;

        /// <summary>
        /// Oil pressure target. A LowMotorOilPreassure breakdown drops it to 0, and recovery draws
        /// a new value between 0.5 and 0.6.
        /// </summary>
        private float _fakeOilPressure;

        /// <summary>
        /// Oil temperature target. A HighMotorOilTemperature breakdown raises it to 1, and recovery
        /// draws a new value between 0.5 and 0.6.
        /// </summary>
        private float _fakeOilTempereature;

        /// <summary>
        /// Speed of the needle
        /// </summary>
        private float _coolLiqNeedleSpeed;

        /// <summary>
        /// Speed of the needle
        /// </summary> 
        private float _oilPressureNeedleSpeed;

        /// <summary>
        /// Speed of the needle
        /// </summary>
        private float _oilTemperatureNeedleSpeed;

        /// <summary>
        /// Speed of the needle
        /// </summary>
        private float _fuelNeedleSpeed;

        /// <summary>
        /// Random.Range with float bounds includes both ends, so each fake value lands between 0.5
        /// and 0.6 and each speed multiplier between 0.85 and 1. The multiplier scales the Lerp
        /// factor in SmoothRotationToValue: 0.9 makes that needle close 10% less of the remaining
        /// gap per frame than 1 would.
        /// </summary>
        public void Awake()
        {
            _fakeCoolingLiquidTemperature = 0.5f + Random.Range(0, 0.1f);
            _fakeOilPressure = 0.5f + Random.Range(0, 0.1f);
            _fakeOilTempereature = 0.5f + Random.Range(0, 0.1f);

            _coolLiqNeedleSpeed = Random.Range(0.85f, 1);
            _oilPressureNeedleSpeed = Random.Range(0.85f, 1);
            _oilTemperatureNeedleSpeed = Random.Range(0.85f, 1);
            _fuelNeedleSpeed = Random.Range(0.85f, 1);
        }

        /// <summary>
        /// The descriptor is fetched before base.InitializeComponent so it is already set if the
        /// base calls back into the overrides here. All eight pivots (ON and OFF) are then snapped
        /// to their minimum rotation without animation. ForceDisplayIndicators(false) finishes by
        /// showing the OFF images and sending the ON needles toward MinValue.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descIndicators = GetComponent<HDES_EH5000_Needles>();

            base.InitializeComponent(screen, descriptor);

            SetRotation(_descIndicators.coolingLiqNeedleON.Pivot, _descIndicators.coolingLiqNeedleON.MinValueRotation);
            SetRotation(_descIndicators.oilPressureNeedleON.Pivot, _descIndicators.oilPressureNeedleON.MinValueRotation);
            SetRotation(_descIndicators.oilTempNeedleON.Pivot, _descIndicators.oilTempNeedleON.MinValueRotation);
            SetRotation(_descIndicators.fuelNeedleON.Pivot, _descIndicators.fuelNeedleON.MinValueRotation);

            SetRotation(_descIndicators.coolingLiqNeedleOFF.Pivot, _descIndicators.coolingLiqNeedleOFF.MinValueRotation);
            SetRotation(_descIndicators.oilPressureNeedleOFF.Pivot,
                _descIndicators.oilPressureNeedleOFF.MinValueRotation);
            SetRotation(_descIndicators.oilTempNeedleOFF.Pivot, _descIndicators.oilTempNeedleOFF.MinValueRotation);
            SetRotation(_descIndicators.fuelNeedleOFF.Pivot, _descIndicators.fuelNeedleOFF.MinValueRotation);

            ForceDisplayIndicators(false);
        }


        /// <summary>
        /// A FillRate change triggers NeedlesAnimation, which restarts all four needles, not only
        /// the fuel needle. UnsubscribeToBus must pass the same handler delegates for the removal
        /// to match.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.FillRate, NeedlesAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, NeedlesAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        /// <summary>
        /// The two image sets are always set opposite here: true shows the OFF images and hides the
        /// ON ones, and false does the reverse.
        /// </summary>
        protected override void DisplayIndications(bool state)
        {
            SetActive(_descIndicators.coolingLiqNeedleImageON, !state);
            SetActive(_descIndicators.oilPressureNeedleImageON, !state);
            SetActive(_descIndicators.oilTempNeedleImageON, !state);
            SetActive(_descIndicators.fuelNeedleImageON, !state);

            SetActive(_descIndicators.coolingLiqNeedleImageOFF, state);
            SetActive(_descIndicators.oilPressureNeedleImageOFF, state);
            SetActive(_descIndicators.oilTempNeedleImageOFF, state);
            SetActive(_descIndicators.fuelNeedleImageOFF, state);
        }

        /// <summary>
        /// The argument is inverted for DisplayIndications, so true shows the ON needles. With
        /// true, the ON needles head for the fake values and the live fuel level; with false, they
        /// head back to MinValue. The indicator bars follow state directly.
        /// </summary>
        protected override void ForceDisplayIndicators(bool state)
        {
            // When enabled, the valid indications must be shown
            DisplayIndications(!state);
            if (state)
            {
                // Stopping the old coroutines first keeps them from competing with the new ones on
                // the same pivots.
                StopNeedleCoroutines();
                RegisterNeedle(_descIndicators.coolingLiqNeedleON, () => _fakeCoolingLiquidTemperature,
                    _coolLiqNeedleSpeed);
                RegisterNeedle(_descIndicators.oilPressureNeedleON, () => _fakeOilPressure, _oilPressureNeedleSpeed);
                RegisterNeedle(_descIndicators.oilTempNeedleON, () => _fakeOilTempereature,
                    _oilTemperatureNeedleSpeed);
                // NeedleValueFor is evaluated on every frame, so the fuel needle keeps tracking
                // FillRate for as long as this coroutine runs.
                RegisterNeedle(_descIndicators.fuelNeedleON, () => NeedleValueFor(DataBusKey.FillRate),
                    _fuelNeedleSpeed);
            }
            else
            {
                StopNeedleCoroutines();
                MoveNeedleToValue(_descIndicators.coolingLiqNeedleON,
                    () => _descIndicators.coolingLiqNeedleON.MinValue, _coolLiqNeedleSpeed);
                MoveNeedleToValue(_descIndicators.oilPressureNeedleON,
                    () => _descIndicators.oilPressureNeedleON.MinValue, _oilPressureNeedleSpeed);
                MoveNeedleToValue(_descIndicators.oilTempNeedleON,
                    () => _descIndicators.oilTempNeedleON.MinValue, _oilTemperatureNeedleSpeed);
                MoveNeedleToValue(_descIndicators.fuelNeedleON,
                    () => _descIndicators.fuelNeedleON.MinValue, _fuelNeedleSpeed);
            }

            foreach (var bar in _descIndicators.indicatorBars)
            {
                SetActive(bar, state);
            }
        }

        /// <summary>
        /// _keyState and _isEngineRunning are inherited from the base handler. With the key Off and
        /// the engine stopped, the ON needles are restarted toward their fake values and the fuel
        /// level. With the key at Run, they are sent to MinValue. Any other ignition state leaves
        /// the running coroutines alone.
        /// </summary>
        private void NeedlesAnimation(DataBusObject dataBusObject)
        {
            if (_keyState == IgnitionState.Off && !_isEngineRunning)
            {
                StopNeedleCoroutines();
                RegisterNeedle(_descIndicators.coolingLiqNeedleON, () => _fakeCoolingLiquidTemperature,
                    _coolLiqNeedleSpeed);
                RegisterNeedle(_descIndicators.oilPressureNeedleON, () => _fakeOilPressure, _oilPressureNeedleSpeed);
                RegisterNeedle(_descIndicators.oilTempNeedleON, () => _fakeOilTempereature,
                    _oilTemperatureNeedleSpeed);
                RegisterNeedle(_descIndicators.fuelNeedleON, () => NeedleValueFor(DataBusKey.FillRate),
                    _fuelNeedleSpeed);
            }
            else if (_keyState == IgnitionState.Run)
            {
                StopNeedleCoroutines();
                MoveNeedleToValue(_descIndicators.coolingLiqNeedleON,
                    () => _descIndicators.coolingLiqNeedleON.MinValue, _coolLiqNeedleSpeed);
                MoveNeedleToValue(_descIndicators.oilPressureNeedleON,
                    () => _descIndicators.oilPressureNeedleON.MinValue, _oilPressureNeedleSpeed);
                MoveNeedleToValue(_descIndicators.oilTempNeedleON,
                    () => _descIndicators.oilTempNeedleON.MinValue, _oilTemperatureNeedleSpeed);
                MoveNeedleToValue(_descIndicators.fuelNeedleON,
                    () => _descIndicators.fuelNeedleON.MinValue, _fuelNeedleSpeed);
            }
        }

        /// <summary>
        /// Builds the rotation coroutine, records it and starts it. The default speed of 1 leaves
        /// the Lerp factor unscaled.
        /// </summary>
        private void RegisterNeedle(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue,
            float needleSpeed = 1.0f)
        {
            var rotationCoroutine = SmoothRotationToValue(needle, needleValue, needleSpeed);
            NeedleCoroutines.Add(rotationCoroutine);
            StartCoroutine(rotationCoroutine);
        }

        /// <summary>
        /// Builds, records and starts the coroutine exactly as RegisterNeedle does, but the caller
        /// must supply the speed.
        /// </summary>
        private void MoveNeedleToValue(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue,
            float needleSpeed)
        {
            var rotationCoroutine = SmoothRotationToValue(needle, needleValue, needleSpeed);
            NeedleCoroutines.Add(rotationCoroutine);
            StartCoroutine(rotationCoroutine);
        }

        /// <summary>
        /// StopCoroutine with each stored IEnumerator stops only these needle coroutines. The list
        /// is cleared afterwards, so the next batch starts from an empty record.
        /// </summary>
        private void StopNeedleCoroutines()
        {
            foreach (IEnumerator needleCoroutine in NeedleCoroutines)
            {
                StopCoroutine(needleCoroutine);
            }

            NeedleCoroutines.Clear();
        }

        /// <summary>
        /// Stops every coroutine on this behaviour, including any still listed in NeedleCoroutines.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Waits 0.2 s, then on each frame moves the pivot's z angle a fraction of the remaining
        /// gap toward the target. The fraction is _needleVelocity * deltaTime * needleSpeed, and
        /// Mathf.Lerp clamps it to 1. With a velocity of 5, a deltaTime of 0.02 and a speed of 0.9,
        /// the fraction is 0.09, so a needle going from 0 toward 90 reaches 8.1 after the first
        /// step. Because the target is recomputed from needleValue on every frame, it follows a
        /// changing source.
        /// </summary>
        protected IEnumerator SmoothRotationToValue(AbstractHComponentDescriptor.Needle needle,
            Func<float> needleValue, float needleSpeed)
        {
            yield return new WaitForSeconds(0.2f);

            var currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
            var destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));
            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue =
                    KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, needleValue)));
                // The target is computed before this yield and used after it, so both the snap and
                // the Lerp act on the target from the previous frame.
                yield return null;
                if (Math.Abs(destinationValue - currentValue) < 0.1f)
                {
                    // currentValue is not updated by the snap, but the loop still ends: the while
                    // test compares the same two values that were just found to be within 0.1.
                    SetRotation(needle.Pivot, destinationValue);
                }
                else
                {
                    currentValue = KeepAngleInBounds(Mathf.Lerp(currentValue,
                        destinationValue,
                        _needleVelocity * Time.deltaTime * needleSpeed));
                    SetRotation(needle.Pivot, currentValue);
                }
            }
        }

        private void DrawFilledBar(DataBusObject dataBusObject, FilledBar bar)
        {
            if (_keyState != IgnitionState.Run && !_isInitialAnimation)
            {
                var value = (float) dataBusObject.Value;
                var minValue = bar.MinValue;
                var maxValue = bar.MaxValue;

                var scale = (value) / (maxValue - minValue);

                bar.BarMask.fillAmount = MathUtils.Scale(1 - scale, 0, 1, bar.MinRotationValue, bar.MaxRotationValue);
            }
        }

        /// <summary>
        /// Bus values that are not a Breakdown are ignored. A broken state pins the matching fake
        /// value to 1 (too high) or 0 (missing or too low), and recovery draws a fresh value
        /// between 0.5 and 0.6. A new coroutine then moves that needle. Coroutines already running
        /// read the same field, so they also turn toward the new value.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is Breakdown)
            {
                var state = ((Breakdown) dataBusObject.Value).IsBrokenDown;
                // HIGH COOLING LIQUID TEMPERATURE
                if (((Breakdown) dataBusObject.Value).Id == Id.HighCoolingLiquidTemperature)
                {
                    if (state)
                    {
                        _fakeCoolingLiquidTemperature = 1;
                    }

                    if (!state)
                    {
                        _fakeCoolingLiquidTemperature = 0.5f + Random.Range(0, 0.1f);
                    }

                    MoveNeedleToValue(_descIndicators.coolingLiqNeedleON,
                        () => _fakeCoolingLiquidTemperature, _coolLiqNeedleSpeed);
                }

                // Missing feedback drives the same cooling needle as a high temperature does, but
                // to 0 instead of 1.
                if (((Breakdown) dataBusObject.Value).Id == Id.MissingCoolingLiquidTemperatureFeedback)
                {
                    if (state)
                    {
                        _fakeCoolingLiquidTemperature = 0;
                    }

                    if (!state)
                    {
                        _fakeCoolingLiquidTemperature = 0.5f + Random.Range(0, 0.1f);
                    }

                    MoveNeedleToValue(_descIndicators.coolingLiqNeedleON,
                        () => _fakeCoolingLiquidTemperature, _coolLiqNeedleSpeed);
                }

                // LACK OF OIL PRESSURE
                if (((Breakdown) dataBusObject.Value).Id == Id.LowMotorOilPreassure)
                {
                    if (state)
                    {
                        _fakeOilPressure = 0;
                    }

                    if (!state)
                    {
                        _fakeOilPressure = 0.5f + Random.Range(0, 0.1f);
                    }

                    MoveNeedleToValue(_descIndicators.oilPressureNeedleON,
                        () => _fakeOilPressure, _oilPressureNeedleSpeed);
                }

                // HIGH OIL TEMPERATURE
                if (((Breakdown) dataBusObject.Value).Id == Id.HighMotorOilTemperature)
                {
                    if (state)
                    {
                        _fakeOilTempereature = 1;
                    }

                    if (!state)
                    {
                        _fakeOilTempereature = 0.5f + Random.Range(0, 0.1f);
                    }

                    MoveNeedleToValue(_descIndicators.oilTempNeedleON,
                        () => _fakeOilTempereature, _oilTemperatureNeedleSpeed);
                }

                // NO FUEL
                if (((Breakdown) dataBusObject.Value).Id == Id.NoFuel)
                {
                    // NoFuel changes no field. It sends the fuel needle to MinValue, and recovery
                    // sends it back to the FillRate-derived value.
                    if (state)
                    {
                        MoveNeedleToValue(_descIndicators.fuelNeedleON, () => _descIndicators.fuelNeedleON.MinValue,
                            _fuelNeedleSpeed);
                    }

                    if (!state)
                    {
                        MoveNeedleToValue(_descIndicators.fuelNeedleON, () => NeedleValueFor(DataBusKey.FillRate),
                            _fuelNeedleSpeed);
                    }
                }
            }
        }
    }
}
