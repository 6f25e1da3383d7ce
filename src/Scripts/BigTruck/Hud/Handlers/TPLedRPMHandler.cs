/*
 * Drives the four-digit LED tachometer of the truck panel. When the ignition key moves away from
 * -1, InitialAnimation lights every segment for two seconds and then draws the current RPM. A
 * return to -1 blanks the display and cancels the animation. RPM updates are drawn only while the
 * key is at 0 or 1 and no animation is running. An engine start also redraws the current value.
 */
using UnityEngine;
using VehicleDynamics;
using System.Collections;

namespace TellaDor.HUD
{
    /// <summary>
    /// Aggregates all the logic assigned to the tachometer elements that belong to the front panel of the truck.
    /// </summary>
    public class TPLedRPMHandler : TruckPanelHandler
    {
        /// <summary>
        /// -1 is the off position; IndicatorsAnimation treats the first value other than -1 as the
        /// start of a new key cycle.
        /// </summary>
        private int _keyState = -1;
        private IEngine engine;
        private HDES_TP_LedRPM _descLedRPM;
        /// <summary>
        /// While true, RPMDisplayBehaviour ignores updates so that the all-on test pattern stays
        /// visible.
        /// </summary>
        private bool _isInitialAnimation;
        private bool _isEngineRunning;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLedRPM = GetComponent<HDES_TP_LedRPM>();
            engine = hpo.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.RPM, RPMDisplayBehaviour);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.RPM, RPMDisplayBehaviour);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            EnableLed(false);
        }

        /// <summary>
        /// A move from -1 to any other value starts the animation once. Later values while the key
        /// is on are only recorded, and a return to -1 blanks the LEDs and cancels the animation.
        /// </summary>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int) dataBusObject.Value;
                if (_keyState != -1)
                {
                    // Started by name so it can be stopped by the same name below; the string form
                    // passes 2.0f as the method's single argument.
                    StartCoroutine("InitialAnimation", 2.0f);
                }
            }
            else if (_keyState != -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState == -1)
                {
                    EnableLed(false);
                    StopCoroutine("InitialAnimation");
                    _isInitialAnimation = false;
                }
            }
        }

        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            EnableLed(true);
            yield return new WaitForSeconds(seconds);
            _isInitialAnimation = false;

            // After the test pattern, redraws the current RPM, or 0 if the bus has none, so each
            // digit keeps just one segment lit.
            RPMDisplayBehaviour(new DataBusObject(DataBusKey.RPM, 
                GetValue(DataBusKey.RPM, 0f)));
        }

        /// <summary>
        /// Formats the value with at least four digits and lights, in each digit array, only the
        /// segment whose index equals that digit. Example: 850.4 formats as "0850", giving
        /// thousands 0, hundreds 8, tens 5 and units 0. A digit that fails to parse leaves n at 0.
        /// Point and RPMIndicator are not touched here and keep the state EnableLed left them in.
        /// </summary>
        public void RPMDisplayBehaviour(DataBusObject dataBusObject)
        {
            var RPM = (float)dataBusObject.Value;
            int n;
            string RPMString = RPM.ToString("0000");

            if (_keyState == 0 || _keyState == 1)
            {
                if (!_isInitialAnimation)
                {
                    for (int i = 0; i < _descLedRPM.Tachometer.NumbersUnit.Length; i++)
                    {
                        int.TryParse(RPMString.Substring(3, 1), out n);
                        SetActive(_descLedRPM.Tachometer.NumbersUnit[i], i == n);
                    }

                    for (int i = 0; i < _descLedRPM.Tachometer.NumbersTen.Length; i++)
                    {
                        int.TryParse(RPMString.Substring(2, 1), out n);
                        SetActive(_descLedRPM.Tachometer.NumbersTen[i], i == n);
                    }

                    for (int i = 0; i < _descLedRPM.Tachometer.NumbersHundred.Length; i++)
                    {
                        int.TryParse(RPMString.Substring(1, 1), out n);
                        SetActive(_descLedRPM.Tachometer.NumbersHundred[i], i == n);
                    }

                    for (int i = 0; i < _descLedRPM.Tachometer.NumbersUnitThousand.Length; i++)
                    {
                        int.TryParse(RPMString.Substring(0,1), out n);
                        SetActive(_descLedRPM.Tachometer.NumbersUnitThousand[i], i == n);
                    }
                }
            }
        }

        /// <summary>
        /// Sets every segment of all four digits, plus Point and RPMIndicator, to the same state;
        /// used for the off state and for the all-on test pattern.
        /// </summary>
        private void EnableLed(bool state)
        {
            for (int i = 0; i < _descLedRPM.Tachometer.NumbersUnit.Length; i++)
            {
                SetActive(_descLedRPM.Tachometer.NumbersUnit[i], state);
            }

            for (int i = 0; i < _descLedRPM.Tachometer.NumbersTen.Length; i++)
            {
                SetActive(_descLedRPM.Tachometer.NumbersTen[i], state);
            }

            for (int i = 0; i < _descLedRPM.Tachometer.NumbersHundred.Length; i++)
            {
                SetActive(_descLedRPM.Tachometer.NumbersHundred[i], state);
            }

            for (int i = 0; i < _descLedRPM.Tachometer.NumbersUnitThousand.Length; i++)
            {
                SetActive(_descLedRPM.Tachometer.NumbersUnitThousand[i], state);
            }

            SetActive(_descLedRPM.Tachometer.Point, state);
            SetActive(_descLedRPM.Tachometer.RPMIndicator, state);
        }

        /// <summary>
        /// Only an engine start triggers a redraw; an engine stop leaves the last digits lit.
        /// </summary>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool) dataBusObject.Value;
            if (_isEngineRunning)
            {
                RPMDisplayBehaviour(new DataBusObject(DataBusKey.RPM,
                        GetValue(DataBusKey.RPM, 0f)));
            }
        }
    }
}
