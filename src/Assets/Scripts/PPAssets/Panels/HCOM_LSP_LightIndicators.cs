/*
 * Drives the dashboard warning lamps from data bus values and hides almost every lamp while the
 * ignition is off. Bus subscriptions send each key to a handler that calls SetActive on a lamp
 * from the HDES_LSP_LightIndicators descriptor. The handlers share _keyState and _isEngineRunning,
 * which gate most lamps, and HandleIgnition and IsEngineRunning keep those two fields current.
 * UnsubscribeToBus removes the same keys and handlers that SubscribeToBus adds.
 */
using System.Collections.Generic;
using VehicleDynamics;
using UnityEngine;
using TellaDor.Services;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_LSP_LightIndicators : TruckPanelHandler
    {
        HDES_LSP_LightIndicators _descLightIndicators;
        private IEnumerator<float> _coroutine;
        private const int ActionTurtleMode = 317;
        private IInputService _inputService;
        private bool _isEngineRunning;
        private bool _initialStateBelt;
        private bool _initialStateBattery;
        private bool _initialStateRotatory;

        /// <summary>
        /// Starts at Off, so every gated lamp stays dark until an IgnitionKey value arrives.
        /// </summary>
        VehicleDynamics.IgnitionState _keyState = IgnitionState.Off;

        #region bindigs

        [Inject]
        private void Construct(IInputService inputService)
        {
            _inputService = inputService;
        }

        #endregion

        /// <summary>
        /// Registers the lamps that ApplyOnPanel lights for each key. Belt is registered here, but
        /// Belt writes go to HandleBeltEvent and not to ApplyOnPanel.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.HandBrake, _descLightIndicators.ParkingBreak);
            AddSprite(DataBusKey.WarningLights, _descLightIndicators.Warning);
            AddSprite(DataBusKey.MotorOilPressure, _descLightIndicators.OilPressure);
            AddSprite(DataBusKey.BatteryFailure, _descLightIndicators.Battery);
            AddSprite(DataBusKey.MotorOilTem, _descLightIndicators.HighTemperature);
            AddSprite(DataBusKey.Belt, _descLightIndicators.SeatBelt);
        }

        /// <summary>
        /// The descriptor is fetched from the same GameObject before the base initialization runs.
        /// InitDict and every handler dereference it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLightIndicators = GetComponent<HDES_LSP_LightIndicators>();
            base.InitializeComponent(screen, descriptor);
        }

        /// <summary>
        /// Each entry here has a matching removal in UnsubscribeToBus. A key added to one list but
        /// not the other leaves a handler attached after the panel is torn down.
        /// </summary>
        protected override void SubscribeToBus()
        {
            databus.SubscribeOnWriteValue(DataBusKey.TurtleMode, HandleTurtleEvent);
            databus.SubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.SubscribeOnWriteValue(DataBusKey.Belt, HandleBeltEvent);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Replays a stopped-engine value. Because _keyState still holds its initial Off,
            // MotorFailure is hidden and _isEngineRunning starts false.
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            // Passing false hides all eight lamps whatever the key state is.
            DisplayIndicators(false);
        }

        protected override void UnsubscribeToBus(){
            base.UnsubscribeToBus();
            databus.UnsubscribeOnWriteValue(DataBusKey.TurtleMode, HandleTurtleEvent);
            databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.UnsubscribeOnWriteValue(DataBusKey.Belt, HandleBeltEvent);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        private void HandleTurtleEvent(DataBusObject obj)
        {
            var value = (bool) obj.Value;
            SetActive(_descLightIndicators.SlowSpeedMode, value && _keyState != IgnitionState.Off);
        }

        private void HandleBeltEvent(DataBusObject obj)
        {
            var value = (bool)obj.Value;
            // The seat belt lamp shows the inverse of the written value. False with the key not
            // Off lights it, and true hides it.
            SetActive(_descLightIndicators.SeatBelt, !value&&_keyState!=IgnitionState.Off);
        }

        private void HandleIgnition(DataBusObject dataBusObject)
        {
            // The bus carries the key as an int, which is cast to IgnitionState.
            var ignitionKey = (int) dataBusObject.Value;

            _keyState = (IgnitionState) ignitionKey;

            // With the key on and the engine stopped, the four engine lamps light together. For
            // example, a key value other than Off with _isEngineRunning false shows MotorFailure,
            // Battery, HighTemperature and OilPressure, and a key of Off hides all four.
            SetActive(_descLightIndicators.MotorFailure, _keyState != IgnitionState.Off && !_isEngineRunning);
            SetActive(_descLightIndicators.Battery, _keyState != IgnitionState.Off && !_isEngineRunning);
            SetActive(_descLightIndicators.HighTemperature, _keyState != IgnitionState.Off && !_isEngineRunning);
            SetActive(_descLightIndicators.OilPressure, _keyState != IgnitionState.Off && !_isEngineRunning);
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            // Only a stop updates the lamp here. When the engine starts, MotorFailure keeps its
            // current state until another handler sets it.
            if (!_isEngineRunning)
            {
                SetActive(_descLightIndicators.MotorFailure, _keyState != IgnitionState.Off);
            }

        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // Each key routed to this handler needs a matching AddSprite entry in InitDict so that
            // sprites holds a list for it.
            var spriteList = sprites[dataBusObject.Id];
            foreach (var sprite in spriteList)
            {
                // The value must be a bool. A lamp lights only when the value is true and the key
                // is not Off.
                SetActive(sprite, (bool)dataBusObject.Value && _keyState!=VehicleDynamics.IgnitionState.Off);
            }
        }

        private void DisplayIndicators(bool state)
        {
            // True would light every lamp while the key is not Off. The only caller passes false,
            // which hides all eight.
            var ignitionState = state && _keyState!=VehicleDynamics.IgnitionState.Off;
            SetActive(_descLightIndicators.ParkingBreak, ignitionState);
            SetActive(_descLightIndicators.Warning, ignitionState);
            SetActive(_descLightIndicators.MotorFailure, ignitionState);
            SetActive(_descLightIndicators.HighTemperature, ignitionState);
            SetActive(_descLightIndicators.OilPressure, ignitionState);
            SetActive(_descLightIndicators.Battery, ignitionState);
            SetActive(_descLightIndicators.SlowSpeedMode, ignitionState);
            SetActive(_descLightIndicators.SeatBelt, ignitionState);


        }

        private void TurtleEvent(InputEventData inputEventData)
        {
            SetActive(_descLightIndicators.SlowSpeedMode, _keyState!=VehicleDynamics.IgnitionState.Off && inputEventData.GetButton());
        }

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            // Values that are not a Breakdown are ignored.
            if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown breakdown)
            {
                bool breakdawnState = breakdown.IsBrokenDown;
                if (breakdawnState)
                {
                    // This handler only switches the warning lamp on, never off, and only when a
                    // breakdown is reported with the key not Off.
                    SetActive(_descLightIndicators.Warning, _keyState!=VehicleDynamics.IgnitionState.Off);
                }

                if (breakdown.Id==VehicleDynamics.Breakdown.Id.EmptyBatteryFailure)
                {
                    // Unlike the other lamps, the battery lamp follows this breakdown's state
                    // without checking the key.
                    SetActive(_descLightIndicators.Battery, breakdawnState);
                }      
            }
            
            
        }
    }
}
