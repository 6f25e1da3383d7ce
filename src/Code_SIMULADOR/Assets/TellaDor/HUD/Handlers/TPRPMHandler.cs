/*
 * Drives a truck panel's RPM bar segments and needle from data bus values. RPM changes redraw the
 * bar only while the engine runs or the ignition key state is 0. Key state 0 with the engine off
 * starts a two-second sweep that lights every segment and blocks RPM redraws, then redraws from
 * the current bus value. Key state -1 cancels the sweep and hides the bar.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class TPRPMHandler : TruckPanelHandler
    {
        private IEngine engine;

        private HDES_TP_RPM _descRPM;

        /// <summary>
        /// Set from the EngineRunning bus key; together with _keyState it decides whether
        /// DrawRPMBar draws at all.
        /// </summary>
        protected bool _isEngineRunning = false;

        /// <summary>
        /// Ignition key state from the bus: 0 with the engine off starts the sweep, and -1 cancels
        /// it and hides the bar.
        /// </summary>
        protected int _keyState = 0;

        /// <summary>
        /// True for the two seconds of the sweep, while DrawRPMBar ignores RPM updates.
        /// </summary>
        protected bool _isInitialAnimation = false;

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.RPM, DrawRPMBar);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.RPM, DrawRPMBar);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            DrawRPMBar(new DataBusObject(DataBusKey.RPM, GetValue(DataBusKey.RPM, 0f)));
        }

        /// <summary>
        /// The needle is registered only when its pivot exists, and its callback reads the RPM
        /// value each time it is called.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descRPM = GetComponent<HDES_TP_RPM>();
            base.InitializeComponent(screen, descriptor);
            if (_descRPM.RPMNeedle.Pivot != null)
            {
                RegisterNeedle(_descRPM.RPMNeedle, () => { return NeedleValueFor(DataBusKey.RPM); });
            }
        }

        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            EnableBar(true);
            yield return new WaitForSeconds(seconds);
            _isInitialAnimation = false;
            DrawRPMBar(new DataBusObject(DataBusKey.RPM, GetValue(DataBusKey.RPM, 0f)));
        }

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            if (_keyState == 0 && !_isEngineRunning)
            {
                // Started by name so the StopCoroutine call below can cancel it by the same name.
                StartCoroutine("InitialAnimation", 2f);
            }
            else if (_keyState == -1)
            {
                StopCoroutine("InitialAnimation");
                _isInitialAnimation = false;
                EnableBar(false);
            }
        }

        private void EnableBar(bool state)
        {
            for (int i = 0; i < _descRPM.RPMBar.Length; i++)
            {
                SetActive(_descRPM.RPMBar[i], state);
            }
        }

        private void DrawRPMBar(DataBusObject dataBusObject)
        {
            if ((_isEngineRunning || (_keyState == 0 && !_isEngineRunning)) && !_isInitialAnimation)
            {
                float engineRPM = (float)dataBusObject.Value;
                for (int i = 0; i < _descRPM.RPMBar.Length; i++)
                {
                    // Segment i lights when RPM >= start + i * (max - start) / count; for example,
                    // max 3000, start 1000 and 5 segments give thresholds of 1000, 1400, 1800,
                    // 2200 and 2600.
                    SetActive(_descRPM.RPMBar[i], engineRPM >= ((_descRPM.RPMNeedle.MaxValue - _descRPM.startNumberRPMAnimation) / _descRPM.RPMBar.Length) * i + _descRPM.startNumberRPMAnimation);
                }
            }
        }

        protected void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }
    }

}
