/*
 * Controls the failure lamps of a panel by combining bus failure keys, breakdown reports and an
 * int key state read from IgnitionKey. A key value of 0 with the engine stopped runs a two-second
 * animation that lights every lamp and then settles them through DisplayIndicators. A key value of
 * -1 forces all lamps off. In other states the handlers still record their flags but keep the
 * lamps hidden or unchanged until the engine runs or the key is 0.
 */
using System.Collections.Generic;
using VehicleDynamics;
using Data = TellaDor.Socrates.DataBus;
using UnityEngine;
using TellaDor.Socrates;
using TellaDor.Services;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class PPFailuresHandler : TruckPanelHandler
    {
        /// <summary>
        /// Stays -1 until the first IgnitionKey value arrives, so ApplyOnPanel takes its hiding
        /// branch from the start.
        /// </summary>
        private int _keyState = -1;
        private bool _isEngineRunning;
        /// <summary>
        /// The breakdown flags keep the last reported state for each breakdown id, so
        /// DisplayIndicators can restore those lamps after the animation or an engine change.
        /// </summary>
        private bool _isMotorFailure;
        private bool _isOverHeatedMotor;
        private bool _isFuelFailure;
        private bool _isLightsFailure;

        private HDES_PP_Failures _desc;

        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.OilFailure, _desc.OilFailure);
            AddSprite(DataBusKey.FuelFailure, _desc.FuelFailure);
            AddSprite(DataBusKey.MotorPreheating, _desc.MotorPreheating);
        }

        /// <summary>
        /// The descriptor is fetched from the same GameObject before the base initialization runs.
        /// InitDict and the handlers dereference it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _desc = GetComponent<HDES_PP_Failures>();
            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.OilFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FuelFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, SimulatedRotation);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.OilFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FuelFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, SimulatedRotation);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            DisplayIndicators(false);
        }

        private void DisplayIndicators(bool state)
        {
            // The first three lamps come from GetValue with state as its second argument. The
            // breakdown lamps come from the stored flags, and Airbag follows state alone, so
            // passing false hides it.
            SetActive(_desc.OilFailure, GetValue(DataBusKey.OilFailure, state));
            SetActive(_desc.FuelFailure, GetValue(DataBusKey.FuelFailure, state));
            SetActive(_desc.MotorPreheating, GetValue(DataBusKey.MotorPreheating, state));
            SetActive(_desc.OverHeatedMotor, _isOverHeatedMotor);
            SetActive(_desc.MotorFailure, _isMotorFailure);
            SetActive(_desc.FuelFailure, _isFuelFailure);
            SetActive(_desc.LightFailure, _isLightsFailure);
            SetActive(_desc.Airbag, state);
        }

        /// <summary>
        /// Ignores the stored flags and bus values and sets all eight lamps to state.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            SetActive(_desc.OilFailure, state);
            SetActive(_desc.FuelFailure, state);
            SetActive(_desc.MotorPreheating, state);
            SetActive(_desc.OverHeatedMotor, state);
            SetActive(_desc.Airbag, state);
            SetActive(_desc.MotorFailure, state);
            SetActive(_desc.FuelFailure, state);
            SetActive(_desc.LightFailure, state);
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // Because && binds tighter than ||, the test reduces to "engine running or key equal
            // to 0". For example, a key of 1 with the engine stopped hides the key's lamps instead
            // of calling the base.
            if (_isEngineRunning || _keyState == 0 && !_isEngineRunning)
            {
                base.ApplyOnPanel(dataBusObject);
            }
            else
            {
                var spriteList = sprites[dataBusObject.Id];
                foreach (var sprite in spriteList)
                {
                    SetActive(sprite, false);
                }
            }
        }

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown breakdown)
            {
                bool breakdownState = breakdown.IsBrokenDown;

                // Overheating also sets the motor failure flag, so clearing it clears both. A
                // later EngineFailure report can still change _isMotorFailure on its own.
                if (breakdown.Id == VehicleDynamics.Breakdown.Id.EngineFailure)
                    _isMotorFailure = breakdownState;
                else if (breakdown.Id == VehicleDynamics.Breakdown.Id.Overheating)
                {
                    _isOverHeatedMotor = breakdownState;
                    _isMotorFailure = breakdownState;
                }
                else if (breakdown.Id == VehicleDynamics.Breakdown.Id.NoFuel)
                    _isFuelFailure = breakdownState;
                else if (breakdown.Id == VehicleDynamics.Breakdown.Id.LightsFailure)
                    _isLightsFailure = breakdownState;   

                //Flags control that only visible when initial animation has already ended
                if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                {
                    SetActive(_desc.MotorFailure, _isMotorFailure);
                    SetActive(_desc.OverHeatedMotor, _isOverHeatedMotor);
                    SetActive(_desc.FuelFailure, _isFuelFailure);
                    SetActive(_desc.LightFailure, _isLightsFailure);
                }

                
            }
        }

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            
            // The bus value must be an int.
            _keyState = (int)dataBusObject.Value;

            if (_keyState == 0 && !_isEngineRunning)
            {
                // Each key-0 value with the engine stopped starts its own animation coroutine,
                // which is not kept for later cancelling.
                coroutineService.StartCoroutine(this, InitialAnimation(2));
            }
            else if(_keyState==-1)
            {
                ForceDisplayIndicators(false);
            }
        }

        private IEnumerator<float> InitialAnimation(float seconds)
        {
            // Lights every lamp, waits the given seconds (2 from IndicatorsAnimation), then calls
            // DisplayIndicators(false), so only bus values and breakdown flags keep lamps on.
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            DisplayIndicators(false);
        }

        private void SimulatedRotation(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;

            // An engine stop with the key at -1 clears every lamp. Any other combination,
            // including key 0, refreshes the lamps from the flags and bus values through
            // DisplayIndicators.
            if (_keyState == -1 && !_isEngineRunning)
            {
                ForceDisplayIndicators(false);
            }
            else
            {
                DisplayIndicators(false);
            } 
        }
    }
}
