/*
 * Drives the light indicator lamps of the truck panel, the blinkers, a lights-failure lamp and the
 * day/night and bus/truck panel backgrounds. Lamp states arrive through ApplyOnPanel, which shows
 * them only while the engine runs or the key is at 0 and hides them otherwise. Turning the key to
 * 0 with the engine off runs a two-second lamp test. Update polls the bus every frame to start,
 * stop and synchronise the blinker coroutines and to choose the backgrounds. Breakdown writes
 * affect only the lights-failure lamp.
 */
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Aggregates all the logic assigned to the light indicators that belong to the front panel of the truck.
    /// </summary>
    public class TPLightsHandler : TruckPanelHandler
    {
        /// <summary>
        /// Last ignition key value; -1 is off, and 0 is the position that enables the lamps while
        /// the engine is stopped.
        /// </summary>
        private int _keyState = -1;
        /// <summary>
        /// Half period of a blinker in seconds: 0.3 s on, then 0.3 s off.
        /// </summary>
        private const float BlinkRate = 0.3f;

        /// <summary>
        /// Set true by the blink coroutines when they start, and cleared by CheckBlinkers to end
        /// their loops.
        /// </summary>
        private bool _isLeftBlinking;
        private bool _isRightBlinking;
        private bool _isEngineRunning;
        /// <summary>
        /// Latest lights-failure state, kept even while the lamp is hidden so that
        /// DisplayIndicators can show it again.
        /// </summary>
        private bool _isLightsFailure;
        /// <summary>
        /// Selects CentralPanelBus instead of CentralPanelTruck in SetBackground.
        /// </summary>
        private bool _isBus;

        private IEnumerator<float> _rightBlinkcoroutine;
        private IEnumerator<float> _LeftBlinkcoroutine;
        /// <summary>
        /// True during the lamp test; while it is set, CheckBlinkers stops the blinkers and keeps
        /// them off.
        /// </summary>
        private bool _isInitialAnimation;
        private IEnumerator<float> _initialAnimation;
        private HDES_TP_Lights _descLights;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLights = GetComponent<HDES_TP_Lights>();
            base.InitializeComponent(screen, descriptor);
        }

        /// <summary>
        /// Registers each light lamp under its bus key. ApplyOnPanel looks sprites up by key, so
        /// every key passed to it needs an entry here. Blinkers and the failure lamp are driven
        /// separately.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.BeamLights, _descLights.BeamLights);
            AddSprite(DataBusKey.FullBeamLights, _descLights.FullBeamLights);
            AddSprite(DataBusKey.FrontFogLights, _descLights.FrontFogLights);
            AddSprite(DataBusKey.RearFogLights, _descLights.RearFogLights);
            AddSprite(DataBusKey.PositionLights, _descLights.PositionLights);
            AddSprite(DataBusKey.WarningLights, _descLights.Warning);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
        }

        /// <summary>
        /// Starts with every lamp off until the key or engine state arrives.
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            ForceDisplayIndicators(false);
        }

        /// <summary>
        /// Shows each lamp from its current bus value, with state as the fallback when the bus has
        /// no value; the failure lamp uses _isLightsFailure instead.
        /// </summary>
        private void DisplayIndicators(bool state)
        {                     
            SetActive(_descLights.BeamLights, GetValue(DataBusKey.BeamLights, state));
            SetActive(_descLights.FullBeamLights, GetValue(DataBusKey.FullBeamLights, state));
            SetActive(_descLights.FrontFogLights, GetValue(DataBusKey.FrontFogLights, state));
            SetActive(_descLights.RearFogLights, GetValue(DataBusKey.RearFogLights, state));
            SetActive(_descLights.PositionLights, GetValue(DataBusKey.PositionLights, state));
            SetActive(_descLights.Warning, GetValue(DataBusKey.WarningLights, state));
            SetActive(_descLights.LeftBlinker, GetValue(DataBusKey.LeftBlinkerLights, state));
            SetActive(_descLights.RightBlinker, GetValue(DataBusKey.RightBlinkerLights, state));
            SetActive(_descLights.lightsFailure, _isLightsFailure);
        }

        /// <summary>
        /// Sets every lamp, including the blinkers and the failure lamp, to state regardless of bus
        /// values; used for the lamp test and the off state.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, state);
            SetActive(_descLights.FullBeamLights, state);
            SetActive(_descLights.FrontFogLights, state);
            SetActive(_descLights.RearFogLights, state);
            SetActive(_descLights.PositionLights, state);
            SetActive(_descLights.Warning, state);
            SetActive(_descLights.LeftBlinker, state);
            SetActive(_descLights.RightBlinker, state);
            SetActive(_descLights.lightsFailure, state);
        }

        /// <summary>
        /// Key 0 with the engine off starts the lamp test, and key -1 cancels it and turns every
        /// lamp off. Any other value, or key 0 with the engine running, only updates the stored
        /// key.
        /// </summary>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            if (_keyState == 0 && !_isEngineRunning)
            {
                _initialAnimation = coroutineService.StartCoroutine(this, InitialAnimation(2f));
            }
            else if (_keyState == -1)
            {
                coroutineService.StopCoroutine(this, _initialAnimation);
                _isInitialAnimation = false;
                ForceDisplayIndicators(false);
            }
        }

        /// <summary>
        /// Lights all lamps for the given seconds, then replaces them with the real bus states (off
        /// where unset) and ends the test.
        /// </summary>
        private IEnumerator<float> InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            DisplayIndicators(false);
            _isInitialAnimation = false;
        }

        /// <summary>
        /// With the key at -1 and the engine stopped everything goes dark; in every other case the
        /// lamps are redrawn from the bus.
        /// </summary>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool) dataBusObject.Value;
            if (_keyState == -1 && !_isEngineRunning)
            {
                ForceDisplayIndicators(false);                
            }
            else
            {
                DisplayIndicators(false);
            }
        }

        /// <summary>
        /// Subscribed on write rather than on change, so every written breakdown is handled. While
        /// the panel is powered, a LightsFailure breakdown sets the lamp to its IsBrokenDown state
        /// and other breakdowns leave it as is. When unpowered, or for a value that is not a
        /// Breakdown, the lamp is hidden but _isLightsFailure keeps its value.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
            {
                if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                {
                    if (((VehicleDynamics.Breakdown.Breakdown) dataBusObject.Value).Id ==
                        VehicleDynamics.Breakdown.Id.LightsFailure)
                    {
                        _isLightsFailure =
                            ((VehicleDynamics.Breakdown.Breakdown) dataBusObject.Value).IsBrokenDown;
                        SetActive(_descLights.lightsFailure, _isLightsFailure);
                    }
                    return;
                }
            }            
            SetActive(_descLights.lightsFailure, false);
        }

        /// <summary>
        /// Runs every frame, so blinker and background state follow the bus without subscriptions.
        /// </summary>
        private void Update()
        {
            CheckBlinkers();
            SetBackground();
        }

        /// <summary>
        /// Shows the night background when any main light is on and the day background otherwise.
        /// Elements that are absent are skipped, and nothing is drawn until _descLights exists.
        /// </summary>
        private void SetBackground()
        {
            bool isAnyLightOn = IsAnyLightOn();
            
            if ((ObjectUtil.IsNull(_descLights)))
            {
                return;
            }

            if (ObjectUtil.IsNotNull(_descLights.DayBackground))
            {
                SetActive(_descLights.DayBackground, !isAnyLightOn);
            }

            if (ObjectUtil.IsNotNull(_descLights.NightBackground))
            {
                SetActive(_descLights.NightBackground, isAnyLightOn);
            }

            if (_isBus)
            {
                if (ObjectUtil.IsNotNull(_descLights.CentralPanelBus))
                {
                    SetActive(_descLights.CentralPanelBus, true);
                }
                if (ObjectUtil.IsNotNull(_descLights.CentralPanelTruck))
                {
                    SetActive(_descLights.CentralPanelTruck, false);
                }
            }
            else
            {
                if (ObjectUtil.IsNotNull(_descLights.CentralPanelBus))
                {
                    SetActive(_descLights.CentralPanelBus, false);
                }

                if (ObjectUtil.IsNotNull(_descLights.CentralPanelTruck))
                {
                    SetActive(_descLights.CentralPanelTruck, true);
                }
            }
        }

        /// <summary>
        /// Only the main lights count; blinkers and hazard warning do not switch the background.
        /// </summary>
        private bool IsAnyLightOn()
        {
            return TryRead(DataBusKey.BeamLights) || TryRead(DataBusKey.FullBeamLights) ||
                   TryRead(DataBusKey.FrontFogLights) || TryRead(DataBusKey.RearFogLights) ||
                   TryRead(DataBusKey.PositionLights);
        }

        /// <summary>
        /// A missing key counts as false; a present value is cast to bool.
        /// </summary>
        private bool TryRead(DataBusKey id)
        {
            return databus.TryRead(id, out DataBusObject response) && (bool)response.Value;
        }

        /// <summary>
        /// Polls the blinker and warning keys and keeps the coroutines in step. A flag is cleared
        /// when neither its own blinker nor the warning is active, which ends that coroutine's
        /// loop. A blinker starts when its key is on and it is not running. While the panel is
        /// unpowered or the lamp test runs, both coroutines are stopped and both lamps turned off.
        /// </summary>
        private void CheckBlinkers()
        {
            if (!_isInitialAnimation)
            {
                if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                {
                    bool isLeftActive = TryRead(DataBusKey.LeftBlinkerLights);
                    bool isRightActive = TryRead(DataBusKey.RightBlinkerLights);
                    bool isWarningActive = TryRead(DataBusKey.WarningLights);

                    if (_isLeftBlinking && !(isLeftActive || isWarningActive))
                    {
                        _isLeftBlinking = false;
                    }

                    if (_isRightBlinking && !(isRightActive || isWarningActive))
                    {
                        _isRightBlinking = false;
                    }

                    if (isLeftActive && !_isLeftBlinking)
                    {
                        _LeftBlinkcoroutine = LeftBlink(BlinkRate);
                        coroutineService.StartCoroutine(this, _LeftBlinkcoroutine);
                    }

                    if (isRightActive && !_isRightBlinking)
                    {
                        _rightBlinkcoroutine = RightBlink(BlinkRate);
                        coroutineService.StartCoroutine(this, _rightBlinkcoroutine);
                    }

                    // With the warning on, if the left blinker is already running but the right is
                    // not, both are stopped and restarted so they flash in phase. Once both
                    // coroutines have set their flags, this block no longer runs.
                    if (isWarningActive && !(_isLeftBlinking && _isRightBlinking))
                    {
                        if (ObjectUtil.IsNotNull(_LeftBlinkcoroutine))
                        {
                            coroutineService.StopCoroutine(this, _LeftBlinkcoroutine);
                        }
                        if (ObjectUtil.IsNotNull(_rightBlinkcoroutine))
                        {
                            coroutineService.StopCoroutine(this, _rightBlinkcoroutine);
                        }
                        _LeftBlinkcoroutine = LeftBlink(BlinkRate);
                        coroutineService.StartCoroutine(this, _LeftBlinkcoroutine);
                        _rightBlinkcoroutine = RightBlink(BlinkRate);
                        coroutineService.StartCoroutine(this, _rightBlinkcoroutine);
                    }
                    return;
                }
            }

            if (_isLeftBlinking || _isRightBlinking)
            {
                if (ObjectUtil.IsNotNull(_LeftBlinkcoroutine))
                {
                    coroutineService.StopCoroutine(this, _LeftBlinkcoroutine);
                }
                if (ObjectUtil.IsNotNull(_rightBlinkcoroutine))
                {
                    coroutineService.StopCoroutine(this,_rightBlinkcoroutine);
                }
                _isRightBlinking = false;
                _isLeftBlinking = false;
                SetActive(_descLights.LeftBlinker, false);
                SetActive(_descLights.RightBlinker, false);
            }
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // The condition reduces to engine running or key at 0.
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                base.ApplyOnPanel(dataBusObject);
            }
            else
            {
                // Every sprite registered for this key is hidden, so light changes while unpowered
                // never light a lamp.
                foreach (UnityEngine.UI.Image sprite in sprites[dataBusObject.Id])
                {
                    SetActive(sprite, false);
                }
            }
        }

        /// <summary>
        /// Starts dark, then toggles the lamp every blinkRate seconds while _isLeftBlinking holds.
        /// After CheckBlinkers clears the flag, the loop ends after the current wait and the lamp
        /// is switched off.
        /// </summary>
        private IEnumerator<float> LeftBlink(float blinkRate)
        {
            bool lastStatus = false;
            SetActive(_descLights.LeftBlinker, false);
            _isLeftBlinking = true;

            while (_isLeftBlinking)
            {
                lastStatus = !lastStatus;
                SetActive(_descLights.LeftBlinker, lastStatus);
                yield return CoroutineUtils.WaitForSeconds(blinkRate);
            }

            SetActive(_descLights.LeftBlinker, false);
        }

        /// <summary>
        /// Same as LeftBlink, for the right lamp and _isRightBlinking.
        /// </summary>
        private IEnumerator<float> RightBlink(float blinkRate)
        {
            bool lastStatus = false;
            SetActive(_descLights.RightBlinker, false);
            _isRightBlinking = true;

            while (_isRightBlinking)
            {
                lastStatus = !lastStatus;
                SetActive(_descLights.RightBlinker, lastStatus);                
                yield return CoroutineUtils.WaitForSeconds(blinkRate);
            }
            SetActive(_descLights.RightBlinker, false);
        }

        /// <summary>
        /// Stops coroutines run on this MonoBehaviour and drops the blinker enumerator references.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
            _LeftBlinkcoroutine = null;
            _rightBlinkcoroutine = null;
        }
    }
}
