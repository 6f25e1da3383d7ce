/*
 * Drives a vehicle panel's warning lamps, seat-belt lamp, fault icons, transfer and differential
 * icons, trip and odometer text, and two LED fuel-consumption readouts, from data bus values and
 * one input button. Display is gated on power: lamps follow live values while the engine runs or
 * while _keyState is 0, and are blanked otherwise. Setting the key value to 0 with the engine off
 * runs a two-second lamp test (ForceDisplayIndicators(true)), then DisplayIndicators redraws
 * everything from current bus values. Stopping the engine cancels that test and blanks the panel.
 * Handlers still record their values while blanked, so the next full redraw reflects them.
 */
using TellaDor.Services;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;
using Breakdown = VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    /// <summary>
    /// Members not declared here, such as databus, sprites, SetActive, coroutineService and
    /// vehicledb, come from the TruckPanelHandler hierarchy.
    /// </summary>
    public class PPIndicatorsHandler : TruckPanelHandler
    {
        [Inject]
        private IInputService inputService;

        /// <summary>
        /// Input action id of the seat-belt button, shared by the initial read, both button
        /// subscriptions and BeltEvent.
        /// </summary>
        private const int actionBelt = 32;
        private float _distanceTraveled;
        private float _odometer;
        private bool _isEngineRunning;
        /// <summary>
        /// Belt lamp state that DisplayIndicators shows: true while the belt button is not held,
        /// because every writer negates GetButton.
        /// </summary>
        private bool initialStateBelt;
        private float _fuelConsumption;
        private float _averageFuelConsumption;
        /// <summary>
        /// When true, the current readout shows real digits; when false and powered, it shows a
        /// fixed placeholder pattern.
        /// </summary>
        private bool _sufficientSpeed;
        private bool _sufficientMeanSpeed;
        /// <summary>
        /// True only between ForceDisplayIndicators(true) and the next DisplayIndicators or
        /// ForceDisplayIndicators(false); it keeps the fuel readouts powered during the lamp test.
        /// </summary>
        private bool _isIgnitionKey;
        /// <summary>
        /// ORed into the Differential lamp by SetLock and DisplayIndicators.
        /// </summary>
        private bool _isTransmissionBroken = false;
        private bool _isPuncture, _isFailure;
        /// <summary>
        /// Stores the int value of the last breakdown id reported as broken, or -1 once any
        /// reported fault clears; DisplayIndicators switches on it.
        /// </summary>
        private int currentVehicleBreakdown = -1;
        /// <summary>
        /// Last key value from the bus; -1 matches the blanking case in IndicatorsAnimation, and 0
        /// counts as powered in every gate below.
        /// </summary>
        private int _keyState = -1;
        private HDES_PP_Indicators _desc;
        /// <summary>
        /// Handle of the lamp-test coroutine, kept so IsEngineRunning(false) can stop it.
        /// </summary>
        private IEnumerator<float> coroutine;

        /// <summary>
        /// Zenject calls [Inject] methods after field injection, so inputService is set here; if
        /// the service is not ready yet, the belt read is deferred to its OnServiceReady event.
        /// </summary>
        [Inject]
        private void Initialization()
        {
            if (!inputService.IsServiceReady)
            {
                inputService.OnServiceReady += (IService service) => 
                {
                    initialStateBelt = !inputService.GetButton(actionBelt);
                };                
            }
            else
            {
                initialStateBelt = !inputService.GetButton(actionBelt);
            }
        }

        /// <summary>
        /// Maps bus keys to the images that base.ApplyOnPanel and the unpowered branch of
        /// ApplyOnPanel toggle; DifferentialLock is registered twice, once for Differential and
        /// once for Block1.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.HandBrake, _desc.HandBrake);
            AddSprite(DataBusKey.Abs, _desc.ABS);
            AddSprite(DataBusKey.Esp, _desc.ESP);
            AddSprite(DataBusKey.Asr, _desc.ASR);
            AddSprite(DataBusKey.AsrEngaged, _desc.ASREngaged);
            AddSprite(DataBusKey.EspEngaged, _desc.ESPEngaged);
            AddSprite(DataBusKey.TirePressureFailure, _desc.TirePressure);
            AddSprite(DataBusKey.StabilitySensor, _desc.StabilitySensor);
            AddSprite(DataBusKey.DifferentialLock, _desc.Differential);
            AddSprite(DataBusKey.DifferentialLock, _desc.Block1);
        }

        /// <summary>
        /// _desc is assigned before the base call because InitDict and the other overrides
        /// dereference it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _desc = this.GetComponent<HDES_PP_Indicators>();
            base.InitializeComponent(screen, descriptor);
        }

        /// <summary>
        /// Every subscription here has a matching removal in UnsubscribeToBus; add or remove both
        /// together.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.Abs, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.Esp, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.Asr, ApplyOnPanel);            
            databus.SubscribeOnChangeValue(DataBusKey.StopRequestedByCommon, ApplyOnPanel);           
            databus.SubscribeOnChangeValue(DataBusKey.TirePressureFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.StabilitySensor, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FuelConsumption, SetFuelConsumption);
            databus.SubscribeOnChangeValue(DataBusKey.AverageFuelConsumption, SetAverageFuelConsumption);
            // Press and release both go to BeltEvent, which re-reads the button rather than
            // relying on the event kind.
            inputService.SubscribeButtonPressed(BeltEvent, actionBelt);
            inputService.SubscribeButtonReleased(BeltEvent, actionBelt);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            // Breakdown is the only key subscribed on write rather than on change; the matching
            // removal uses the write variant too.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.SubscribeOnChangeValue(DataBusKey.SufficientMeanSpeed, IsSufficientMeanSpeed);
            databus.SubscribeOnChangeValue(DataBusKey.SufficientSpeed, IsSufficientSpeed);
            databus.SubscribeOnChangeValue(DataBusKey.Transfer, TransferPosition);
            databus.SubscribeOnChangeValue(DataBusKey.DifferentialLock, LockPosition);
            databus.SubscribeOnChangeValue(DataBusKey.AsrEngaged, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.EspEngaged, ApplyOnPanel);
        }

        /// <summary>
        /// Mirrors SubscribeToBus entry for entry with the same delegates, so the handlers are
        /// removed again.
        /// </summary>
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Abs, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Esp, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Asr, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.StopRequestedByCommon, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.TirePressureFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.StabilitySensor, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FuelConsumption, SetFuelConsumption);
            databus.UnsubscribeOnChangeValue(DataBusKey.AverageFuelConsumption, SetAverageFuelConsumption);
            inputService.UnsubscribeButtonPressed(BeltEvent, actionBelt);
            inputService.UnsubscribeButtonReleased(BeltEvent, actionBelt);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.UnsubscribeOnChangeValue(DataBusKey.SufficientMeanSpeed, IsSufficientMeanSpeed);
            databus.UnsubscribeOnChangeValue(DataBusKey.SufficientSpeed, IsSufficientSpeed);
            databus.UnsubscribeOnChangeValue(DataBusKey.Transfer, TransferPosition);
            databus.UnsubscribeOnChangeValue(DataBusKey.DifferentialLock, LockPosition);
            databus.UnsubscribeOnChangeValue(DataBusKey.AsrEngaged, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.EspEngaged, ApplyOnPanel);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            vehicledb.GetById(0);
            // Passing a synthetic false through IsEngineRunning sets _isEngineRunning and blanks
            // the panel the same way a real engine stop does.
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        /// <summary>
        /// While powered, ABS, ASR and ESP are inverted: a false bus value lights the lamp and true
        /// hides it. Any other key goes to the base handler. While unpowered, every image
        /// registered for the key is switched off, so the key must be present in sprites.
        /// </summary>
        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                if (dataBusObject.Id.Equals(DataBusKey.Abs) || dataBusObject.Id.Equals(DataBusKey.Asr) || dataBusObject.Id.Equals(DataBusKey.Esp))
                {
                    foreach (Image sprite in sprites[dataBusObject.Id])
                    {
                        SetActive(sprite, !(bool)dataBusObject.Value);
                    }
                }
                else
                {
                    base.ApplyOnPanel(dataBusObject);
                }
            }
            else
            {
                foreach (Image sprite in sprites[dataBusObject.Id])
                {
                    SetActive(sprite, false);
                }
            }            
        }

        /// <summary>
        /// Only key values 0 and -1 trigger display changes; any other value is stored in _keyState
        /// and leaves the lamps as they are, although it also removes power in the other gates.
        /// </summary>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            if (_keyState == 0 && !_isEngineRunning)
            {
                // The handle is stored so an engine stop can cancel the test before it redraws.
                coroutine = coroutineService.StartCoroutine(this, InitialAnimation(2.0f));
            }
            else if(_keyState == -1)
            {
                ForceDisplayIndicators(false);
            }
        }

        /// <summary>
        /// Lights every lamp, waits the given time (2.0 from IndicatorsAnimation, so two seconds),
        /// then replaces the test pattern with live values.
        /// </summary>
        private IEnumerator<float> InitialAnimation(float seconds)
        {            
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            DisplayIndicators(false);
        }

        /// <summary>
        /// Engine on redraws from live values; engine off cancels any lamp test and blanks all
        /// indicators.
        /// </summary>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            if (!_isEngineRunning)
            {
                // Without this stop, a pending lamp test would call DisplayIndicators after the
                // engine stopped and relight lamps.
                coroutineService.StopCoroutine(this, coroutine);
                ForceDisplayIndicators(false);
            }
            else
            {
                DisplayIndicators(false);
            }
        }

        /// <summary>
        /// Last transfer position from the bus; it is stored even with the engine off so
        /// SetTransfer uses it later.
        /// </summary>
        TransferState ts;

        /// <summary>
        /// With the engine off only ts is updated. With it running, any earlier blink sequence is
        /// stopped first so two sequences cannot interleave on the same images.
        /// </summary>
        private void TransferPosition(DataBusObject dataBusObject)
        {
            ts = (TransferState)dataBusObject.Value;

            if (_isEngineRunning == false)
                return;

            if (ObjectUtil.IsNotNull(co))
                StopCoroutine(co);
            co = StartCoroutine(Co_Transfer());
        }

        /// <summary>
        /// Blink timeline: on at 0 s, off at 1 s, on at 2 s, off at 3 s, then steady on from 4 s.
        /// It uses Unity's own coroutine and WaitForSeconds, not coroutineService.
        /// </summary>
        System.Collections.IEnumerator Co_Transfer()
        {
            SetTransfer(true);
            yield return new WaitForSeconds(1f);
            SetTransfer(false);
            yield return new WaitForSeconds(1f);

            SetTransfer(true);
            yield return new WaitForSeconds(1f);
            SetTransfer(false);
            yield return new WaitForSeconds(1f);

            SetTransfer(true);
        }

        /// <summary>
        /// With state true, FourH lights all four wheels and 4H; TwoH lights only the two rear
        /// wheels and 2H; any other TransferState lights all wheels, 4L and Block2. With state
        /// false, all eight images go off.
        /// </summary>
        void SetTransfer(bool state)
        {
            if (state)
            {
                if (ts == TransferState.FourH)
                {
                    SetActive(_desc.WheelFL, true);
                    SetActive(_desc.WheelFR, true);
                    SetActive(_desc.WheelBL, true);
                    SetActive(_desc.WheelBR, true);
                    SetActive(_desc.Transfer4H, true);
                    SetActive(_desc.Transfer4L, false);
                    SetActive(_desc.Transfer2H, false);
                    SetActive(_desc.Block2, false);
                }
                else if (ts == TransferState.TwoH)
                {
                    SetActive(_desc.WheelFL, false);
                    SetActive(_desc.WheelFR, false);
                    SetActive(_desc.WheelBL, true);
                    SetActive(_desc.WheelBR, true);
                    SetActive(_desc.Transfer4H, false);
                    SetActive(_desc.Transfer4L, false);
                    SetActive(_desc.Transfer2H, true);
                    SetActive(_desc.Block2, false);
                }
                else
                {
                    SetActive(_desc.WheelFL, true);
                    SetActive(_desc.WheelFR, true);
                    SetActive(_desc.WheelBL, true);
                    SetActive(_desc.WheelBR, true);
                    SetActive(_desc.Transfer4H, false);
                    SetActive(_desc.Transfer4L, true);
                    SetActive(_desc.Transfer2H, false);
                    SetActive(_desc.Block2, true);
                }
            }
            else
            {
                SetActive(_desc.WheelFL, false);
                SetActive(_desc.WheelFR, false);
                SetActive(_desc.WheelBL, false);
                SetActive(_desc.WheelBR, false);
                SetActive(_desc.Transfer4H, false);
                SetActive(_desc.Transfer4L, false);
                SetActive(_desc.Transfer2H, false);
                SetActive(_desc.Block2, false);
            }

            // SetTransfer never touches Block1 or Differential, so SetLock redraws them after
            // every transfer change.
            SetLock();
        }


        /// <summary>
        /// Handle of the running Co_Transfer; it stays null until the first transfer change with
        /// the engine running.
        /// </summary>
        Coroutine co;
        /// <summary>
        /// Last DifferentialLock value, stored even with the engine off.
        /// </summary>
        bool rdlock;
        private void LockPosition(DataBusObject dataBusObject)
        {
            rdlock = (bool)dataBusObject.Value;

            SetLock();
        }

        /// <summary>
        /// Does nothing with the engine off. Otherwise Block1 follows rdlock, and Differential is
        /// lit if rdlock or _isTransmissionBroken is set.
        /// </summary>
        void SetLock()
        {
            if (_isEngineRunning == false)
                return;

            SetActive(_desc.Block1, rdlock);
            SetActive(_desc.Differential, _isTransmissionBroken || rdlock);
        }

        /// <summary>
        /// Full redraw from live bus values and stored fields. It clears _isIgnitionKey, so the
        /// fuel readouts then depend only on engine and key state. Every call site passes false as
        /// state.
        /// </summary>
        private void DisplayIndicators(bool state)
        {
            _isIgnitionKey = false;
            SetActive(_desc.HandBrake, this.GetValue<bool>(DataBusKey.HandBrake, state));
            // Inverted the same way as in ApplyOnPanel.
            SetActive(_desc.ABS, !this.GetValue<bool>(DataBusKey.Abs, state));
            SetActive(_desc.ESP, !this.GetValue<bool>(DataBusKey.Esp, state));
            SetActive(_desc.ASR, !this.GetValue<bool>(DataBusKey.Asr, state));
            SetActive(_desc.TirePressure, _isPuncture);
            SetActive(_desc.StabilitySensor, this.GetValue<bool>(DataBusKey.StabilitySensor, state));
            SetActive(_desc.Block1, this.GetValue<bool>(DataBusKey.DifferentialLock, state));
            // Uses the stored belt state rather than re-reading the button.
            SetActive(_desc.Belt, initialStateBelt);
            SetActive(_desc.ASREngaged, false);
            SetActive(_desc.ESPEngaged, false);

            // Each listed case lights exactly one of the four fault icons and clears the other
            // three; -1 and any unlisted value clear all four.
            switch (currentVehicleBreakdown)
            {
                case 0:
                    SetActive(_desc.Puncture, false);
                    SetActive(_desc.SuspensionFailure, false);
                    SetActive(_desc.ClutchBroken, false);
                    SetActive(_desc.WheelMisalingnment, true);
                    break;
                case 1:
                    SetActive(_desc.Puncture, true);
                    SetActive(_desc.SuspensionFailure, false);
                    SetActive(_desc.ClutchBroken, false);
                    SetActive(_desc.WheelMisalingnment, false);
                    break;
                case 10:
                    SetActive(_desc.Puncture, false);
                    SetActive(_desc.SuspensionFailure, false);
                    SetActive(_desc.ClutchBroken, true);
                    SetActive(_desc.WheelMisalingnment, false);
                    break;
                case 2:
                    SetActive(_desc.Puncture, false);
                    SetActive(_desc.SuspensionFailure, true);
                    SetActive(_desc.ClutchBroken, false);
                    SetActive(_desc.WheelMisalingnment, false);
                    break;
                default:
                    SetActive(_desc.Puncture, false);
                    SetActive(_desc.SuspensionFailure, false);
                    SetActive(_desc.ClutchBroken, false);
                    SetActive(_desc.WheelMisalingnment, false);
                    break;
            }
            // The cached value is zeroed first, so the argument passed alongside the key to
            // GetValue is 0, not the last value seen.
            _fuelConsumption = 0;
            SetFuelConsumption(new DataBusObject(DataBusKey.FuelConsumption, this.GetValue<float>(DataBusKey.FuelConsumption, _fuelConsumption)));
            _averageFuelConsumption = 0;
            SetAverageFuelConsumption(new DataBusObject(DataBusKey.AverageFuelConsumption, this.GetValue<float>(DataBusKey.AverageFuelConsumption, _averageFuelConsumption)));
            
            SetDistanceTraveled(new DataBusObject(DataBusKey.DistanceTraveled, this.GetValue<float>(DataBusKey.DistanceTraveled, 0)));
            SetOdometer(new DataBusObject(DataBusKey.Odometer, this.GetValue<float>(DataBusKey.Odometer, 0)));
            SetActive(_desc.Differential, _isTransmissionBroken || this.GetValue<bool>(DataBusKey.DifferentialLock, state));
            // Transfer icons are redrawn only while the engine runs; otherwise they keep whatever
            // state they already had.
            if (_isEngineRunning)
                SetTransfer(true);
        }

        /// <summary>
        /// With state true this is the lamp test: warning lamps, belt, Differential, Block1 and the
        /// current transfer pattern light up. With false, the panel is blanked. Fault,
        /// tire-pressure and ASR/ESP-engaged icons are switched off either way. Setting
        /// _isIgnitionKey to state keeps the fuel readouts powered during the test.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            _isIgnitionKey = state;
            SetActive(_desc.HandBrake, state);
            SetActive(_desc.ABS, state);
            SetActive(_desc.ESP, state);
            SetActive(_desc.ASR, state);
            SetActive(_desc.StabilitySensor, state);
            SetActive(_desc.ASREngaged, false);
            SetActive(_desc.ESPEngaged, false);
            SetActive(_desc.Belt, state);

            SetActive(_desc.Puncture, false);
            SetActive(_desc.SuspensionFailure, false);
            SetActive(_desc.ClutchBroken, false);
            SetActive(_desc.WheelMisalingnment, false);
            SetActive(_desc.TirePressure, false);

            SetDistanceTraveled(new DataBusObject(DataBusKey.DistanceTraveled, this.GetValue<float>(DataBusKey.DistanceTraveled, 0)));
            SetOdometer(new DataBusObject(DataBusKey.Odometer, this.GetValue<float>(DataBusKey.Odometer, 0)));
            _fuelConsumption = 0;
            SetFuelConsumption(new DataBusObject(DataBusKey.FuelConsumption, this.GetValue<float>(DataBusKey.FuelConsumption, _fuelConsumption)));
            _averageFuelConsumption = 0;
            SetAverageFuelConsumption(new DataBusObject(DataBusKey.AverageFuelConsumption, this.GetValue<float>(DataBusKey.AverageFuelConsumption, _averageFuelConsumption)));
            SetActive(_desc.Differential, state);
            SetActive(_desc.Block1, state);
            // SetTransfer ends in SetLock, which with the engine running overwrites the Block1 and
            // Differential states set just above.
            SetTransfer(state);
        }

        /// <summary>
        /// While powered, the lamp is lit when the button is not held. While unpowered, the lamp
        /// stays off and the state is stored for the next DisplayIndicators.
        /// </summary>
        private void BeltEvent(InputEventData inputEventData)
        {
            if(_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                SetActive(_desc.Belt, !inputService.GetButton(inputEventData.GetActionId()));
            } else
            {
                SetActive(_desc.Belt, false);
                initialStateBelt = !inputService.GetButton(inputEventData.GetActionId());
            }
        }

        /// <summary>
        /// A value is taken only when the key matches; otherwise the cached distance is redrawn.
        /// Values below 0.1 show as zero. Format "000.0" turns 12.34 into "012.3" and 0.05 into
        /// "000.0".
        /// </summary>
        private void SetDistanceTraveled(DataBusObject data)
        {
            _distanceTraveled = data.Id.Equals(DataBusKey.DistanceTraveled) ? (float)data.Value : _distanceTraveled;
            if (_distanceTraveled < 0.1)
            {
                _distanceTraveled = 0;
            }
            _desc.PartialKm.text = _distanceTraveled.ToString("000.0");            
        }

        private void SetOdometer(DataBusObject data)
        {
            _odometer = data.Id.Equals(DataBusKey.Odometer) ? (float)data.Value : _odometer;
            // The cast truncates, so 1234.9 shows as "1234".
            _desc.Km.text = ((int)_odometer).ToString();            
        }

        /// <summary>
        /// Non-bool values are ignored. The current readout is redrawn at once, so a change in the
        /// speed flag switches between real digits and the placeholder without waiting for a new
        /// consumption value.
        /// </summary>
        private void IsSufficientSpeed(DataBusObject dataBusObject)
        {
            if(dataBusObject.Value is bool)
            {
                _sufficientSpeed = (bool)dataBusObject.Value;
                SetFuelConsumption(new DataBusObject(DataBusKey.FuelConsumption, this.GetValue<float>(DataBusKey.FuelConsumption, _fuelConsumption)));
            }
        }

        /// <summary>
        /// Only stores the flag; it takes effect on the next average-consumption update or full
        /// redraw.
        /// </summary>
        private void IsSufficientMeanSpeed(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is bool)
            {
                _sufficientMeanSpeed = (bool)dataBusObject.Value;
            }
        }

        /// <summary>
        /// Three outcomes: real digits when speed is sufficient, a placeholder pattern when merely
        /// powered, or all digits dark.
        /// </summary>
        private void SetFuelConsumption(DataBusObject data)
        {
            _fuelConsumption = data.Id.Equals(DataBusKey.FuelConsumption) ? (float)data.Value : _fuelConsumption;
            if (_sufficientSpeed)
            {
                SetFuelConsumption(_desc.CurrentFuelConsumption, _fuelConsumption);

            }
            else if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {
                // Lights only index 10 of each digit array with the point off; any array of ten or
                // fewer entries goes fully dark.
                int litDigit = 10;
                if (ObjectUtil.IsNotNull(_desc.CurrentFuelConsumption.DecimalPoint))
                {
                    SetActive(_desc.CurrentFuelConsumption.DecimalPoint, false);
                }
                for (int i = 0; i < _desc.CurrentFuelConsumption.NumbersUnit.Length; i++)
                {
                    SetActive(_desc.CurrentFuelConsumption.NumbersUnit[i], i == litDigit);
                }
                for (int j = 0; j < _desc.CurrentFuelConsumption.NumbersTen.Length; j++)
                {
                    SetActive(_desc.CurrentFuelConsumption.NumbersTen[j], j == litDigit);
                }
                for (int k = 0; k < _desc.CurrentFuelConsumption.NumbersHundred.Length; k++)
                {
                    SetActive(_desc.CurrentFuelConsumption.NumbersHundred[k], k == litDigit);
                }
                for (int l = 0; l < _desc.CurrentFuelConsumption.NumbersDecimal.Length; l++)
                {
                    SetActive(_desc.CurrentFuelConsumption.NumbersDecimal[l], l == litDigit);
                }
            }
            else
            {
                ShutOffLitresKilometer(_desc.CurrentFuelConsumption);
            }            
        }

        /// <summary>
        /// Same three outcomes as the current readout, gated on _sufficientMeanSpeed instead.
        /// </summary>
        private void SetAverageFuelConsumption(DataBusObject data)
        {
            _averageFuelConsumption = data.Id.Equals(DataBusKey.AverageFuelConsumption) ? (float)data.Value : _averageFuelConsumption;
            if (_sufficientMeanSpeed)
            {
                SetFuelConsumption(_desc.AverageFuelConsumption, _averageFuelConsumption);

            }
            else if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {
                // Index i lights digit i in the overload below, so index 0 shows a 0 in every
                // position, here with the decimal point on.
                int litDigit = 0;
                if (ObjectUtil.IsNotNull(_desc.AverageFuelConsumption.DecimalPoint))
                {
                    SetActive(_desc.AverageFuelConsumption.DecimalPoint, true);
                }
                for (int i = 0; i < _desc.AverageFuelConsumption.NumbersUnit.Length; i++)
                {
                    SetActive(_desc.AverageFuelConsumption.NumbersUnit[i], i == litDigit);
                }
                for (int j = 0; j < _desc.AverageFuelConsumption.NumbersTen.Length; j++)
                {
                    SetActive(_desc.AverageFuelConsumption.NumbersTen[j], j == litDigit);
                }
                for (int k = 0; k < _desc.AverageFuelConsumption.NumbersHundred.Length; k++)
                {
                    SetActive(_desc.AverageFuelConsumption.NumbersHundred[k], k == litDigit);
                }
                for (int l = 0; l < _desc.AverageFuelConsumption.NumbersDecimal.Length; l++)
                {
                    SetActive(_desc.AverageFuelConsumption.NumbersDecimal[l], l == litDigit);
                }
            }
            else
            {
                ShutOffLitresKilometer(_desc.AverageFuelConsumption);
            }
        }

        /// <summary>
        /// Splits the value into hundreds, tens, units and first-decimal digits, lighting one image
        /// per array. For example, 123.45 gives unit (int)3.45 = 3, tens 12, so ten digit 2 and
        /// hundred digit 1, and decimal (int)4.5 = 4. A hundreds digit above the last index lights
        /// nothing in that array.
        /// </summary>
        private void SetFuelConsumption(AbstractHComponentDescriptor.LedLitres ledLitres, float fuelConsumption)
        {
            if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {
                int unitDigit = (int)(Math.Abs(fuelConsumption) % 10.0f);
                int tens = (int)(Math.Abs(fuelConsumption) / 10.0f);
                int tenDigit = Math.Abs(tens) % 10;
                int hundredDigit = Math.Abs(tens) / 10;
                // For a negative value this digit is negative, so no decimal image lights, and the
                // point stays off because the value is not above 0.
                int decimalDigit = (int)((fuelConsumption - (int)fuelConsumption) * 10.0f);
                if (ObjectUtil.IsNotNull(ledLitres.DecimalPoint))
                {
                    SetActive(ledLitres.DecimalPoint, fuelConsumption > 0.0f);
                }
                for (int i = 0; i < ledLitres.NumbersUnit.Length; i++)
                {
                    SetActive(ledLitres.NumbersUnit[i], i == unitDigit);
                }
                for (int j = 0; j < ledLitres.NumbersTen.Length; j++)
                {
                    SetActive(ledLitres.NumbersTen[j], j == tenDigit);
                }
                for (int k = 0; k < ledLitres.NumbersHundred.Length; k++)
                {
                    SetActive(ledLitres.NumbersHundred[k], k == hundredDigit);
                }
                for (int l = 0; l < ledLitres.NumbersDecimal.Length; l++)
                {
                    SetActive(ledLitres.NumbersDecimal[l], l == decimalDigit);
                }
            }
            else
            {
                ShutOffLitresKilometer(ledLitres);
            }            
        }

        /// <summary>
        /// DecimalPoint may be absent and is null-checked; the four digit arrays are enumerated
        /// without a check.
        /// </summary>
        private void ShutOffLitresKilometer(AbstractHComponentDescriptor.LedLitres ledLitres)
        {
            if (ObjectUtil.IsNotNull(ledLitres.DecimalPoint))
            {
                SetActive(ledLitres.DecimalPoint, false);
            }
            foreach (Image sprite in ledLitres.NumbersUnit)
            {
                SetActive(sprite, false);
            }
            foreach (Image sprite in ledLitres.NumbersTen)
            {
                SetActive(sprite, false);
            }
            foreach (Image sprite in ledLitres.NumbersHundred)
            {
                SetActive(sprite, false);
            }
            foreach (Image sprite in ledLitres.NumbersDecimal)
            {
                SetActive(sprite, false);
            }
        }

        /// <summary>
        /// Only Breakdown payloads are handled, and only four ids; others are ignored. Each branch
        /// records the id when broken or -1 when repaired, even if a different fault was recorded.
        /// Icons change only while powered: a new fault shows its icon alone by clearing the other
        /// three, and a repair clears only its own icon.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is Breakdown.Breakdown)
            {
                bool isBrokenDown = ((Breakdown.Breakdown)dataBusObject.Value).IsBrokenDown;
                if (((Breakdown.Breakdown)dataBusObject.Value).Id == Breakdown.Id.Wheel)
                {
                    if (isBrokenDown)
                        currentVehicleBreakdown = (int)Breakdown.Id.Wheel;
                    else
                        currentVehicleBreakdown = -1;

                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {             
                        SetActive(_desc.WheelMisalingnment, isBrokenDown);
                        if (isBrokenDown)
                        {
                            SetActive(_desc.Puncture, false);
                            SetActive(_desc.SuspensionFailure, false);
                            SetActive(_desc.ClutchBroken, false);
                        }
                    }
                }
                else if (((Breakdown.Breakdown)dataBusObject.Value).Id == Breakdown.Id.Puncture)
                {
                    if (isBrokenDown)
                        currentVehicleBreakdown = (int)Breakdown.Id.Puncture;
                    else
                        currentVehicleBreakdown = -1;

                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {                        
                        SetActive(_desc.Puncture, isBrokenDown);
                        if (isBrokenDown)
                        {
                            SetActive(_desc.WheelMisalingnment, false);
                            SetActive(_desc.SuspensionFailure, false);
                            SetActive(_desc.ClutchBroken, false);
                        }
                    }
                }
                else if (((Breakdown.Breakdown)dataBusObject.Value).Id == Breakdown.Id.SuspensionFailure)
                {
                    if (isBrokenDown)
                        currentVehicleBreakdown = (int)Breakdown.Id.SuspensionFailure;
                    else
                        currentVehicleBreakdown = -1;

                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {
                        SetActive(_desc.SuspensionFailure, isBrokenDown);
                        if (isBrokenDown)
                        {
                            SetActive(_desc.Puncture, false);
                            SetActive(_desc.WheelMisalingnment, false);
                            SetActive(_desc.ClutchBroken, false);
                        }
                    }
                }
                else if (((Breakdown.Breakdown)dataBusObject.Value).Id == Breakdown.Id.ClutchBroken)
                {
                    if (isBrokenDown)
                        currentVehicleBreakdown = (int)Breakdown.Id.ClutchBroken;
                    else
                        currentVehicleBreakdown = -1;

                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {
                        SetActive(_desc.ClutchBroken, isBrokenDown);
                        if (isBrokenDown)
                        {
                            SetActive(_desc.Puncture, false);
                            SetActive(_desc.SuspensionFailure, false);
                            SetActive(_desc.WheelMisalingnment, false);
                        }
                    }
                }
            }
        }
    }
}
