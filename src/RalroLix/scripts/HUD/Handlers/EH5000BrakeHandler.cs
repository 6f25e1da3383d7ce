/*
 * Shows brake warnings (parking brake, load-dump brake and full retarder level) on an EH5000
 * panel. Each image is optional: InitDict, the subscriptions and every display method check the
 * same null condition, so a missing image registers no bus handler. Ignition changes run the same
 * two-second lights-on animation as the other EH5000 handlers, after which the images show the
 * current bus values. Bus updates are drawn only when the engine runs, or the key is at 0, and no
 * animation is active; otherwise the images are hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VehiclePhysics.Specialized;

namespace TellaDor.HUD
{
    public class EH5000BrakeHandler : TruckPanelHandler
    {
        private HDES_EH5000_Brakes _descBrakes;
        /// <summary>
        /// Written only by the virtual IsEngineRunning. An override should keep setting it, because
        /// ApplyOnPanel and RetarderIconUpdate read it.
        /// </summary>
        protected bool _isEngineRunning = false;
        private bool _isInitialAnimation = false;
        private int _keyState = -1;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descBrakes = GetComponent<HDES_EH5000_Brakes>();

            base.InitializeComponent(screen, descriptor);
        }

        protected override void InitDict()
        {
            base.InitDict();

            if (_descBrakes.LoadDumpBrake != null)
            {
                AddSprite(DataBusKey.LoadDumpBrake, _descBrakes.LoadDumpBrake);
            }

            if (_descBrakes.ParkingBrake != null)
            {
                AddSprite(DataBusKey.ParkingBrake, _descBrakes.ParkingBrake);
            }

            if (_descBrakes.MaxRetarderLevel != null)
            {
                AddSprite(DataBusKey.RetarderPedal, _descBrakes.MaxRetarderLevel);
            }
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);

            if (_descBrakes.ParkingBrake != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.ParkingBrake, ApplyOnPanel);
            }

            if (_descBrakes.LoadDumpBrake != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.LoadDumpBrake, ApplyOnPanel);
            }
            if (_descBrakes.MaxRetarderLevel != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.RetarderPedal, RetarderIconUpdate);
            }
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);

            if (_descBrakes.ParkingBrake != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.ParkingBrake, ApplyOnPanel);
            }

            if (_descBrakes.LoadDumpBrake != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.LoadDumpBrake, ApplyOnPanel);
            }

            if (_descBrakes.MaxRetarderLevel != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.RetarderPedal, RetarderIconUpdate);
            }
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();

            ForceDisplayIndicators(false);
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // The gate reduces to the engine running or the key at exactly 0. For example, with
            // the key at 1 and the engine stopped the gate fails, and every image registered under
            // that key in sprites is hidden instead of showing the bus value. The lookup relies on
            // InitDict having added the key, which holds because both keys routed here are
            // registered under the same null checks as their subscriptions.
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                if (!_isInitialAnimation)
                {
                    base.ApplyOnPanel(dataBusObject);
                    return;
                }
            }

            foreach (Image image in sprites[dataBusObject.Id])
            {
                SetActive(image, false);
            }
        }

        private void DisplayIndicators(bool state)
        {
            if (_descBrakes.ParkingBrake != null)
            {
                // The inner GetValue supplies state as the fallback for the outer one, so the
                // image shows the bus value, or state when the key holds nothing.
                SetActive(_descBrakes.ParkingBrake, GetValue(DataBusKey.ParkingBrake, GetValue(DataBusKey.ParkingBrake, state)));
            }

            if (_descBrakes.LoadDumpBrake != null)
            {
                SetActive(_descBrakes.LoadDumpBrake, GetValue(DataBusKey.LoadDumpBrake, GetValue(DataBusKey.LoadDumpBrake, state)));
            }

            if (_descBrakes.MaxRetarderLevel != null)
            {
                // The retarder image lights only at a pedal value of exactly 1f; 0.99 leaves it
                // off.
                SetActive(_descBrakes.MaxRetarderLevel, GetValue(DataBusKey.RetarderPedal, 0f) == 1f);
            }
        }

        private void ForceDisplayIndicators(bool state)
        {
            if (_descBrakes.ParkingBrake != null)
            {
                SetActive(_descBrakes.ParkingBrake, state);
            }

            if (_descBrakes.LoadDumpBrake != null)
            {
                SetActive(_descBrakes.LoadDumpBrake, state);
            }

            if (_descBrakes.MaxRetarderLevel != null)
            {
                SetActive(_descBrakes.MaxRetarderLevel, state);
            }
        }

        /// <summary>
        /// Same state machine as in the other EH5000 handlers: going from -1 to another value
        /// starts the named coroutine, and a return to -1 hides the images and stops it.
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
            else
            {
                if (_keyState != -1)
                {
                    _keyState = (int)dataBusObject.Value;

                    if (_keyState == -1)
                    {
                        ForceDisplayIndicators(false);
                        StopCoroutine("InitialAnimation");
                        _isInitialAnimation = false;
                    }
                }
            }
        }

        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;

            ForceDisplayIndicators(true);

            yield return new WaitForSeconds(seconds);

            // DisplayIndicators runs before the flag is cleared, so at the end of the two seconds
            // the images switch from all lit to their bus values.
            DisplayIndicators(false);
            _isInitialAnimation = false;
        }

        protected virtual void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        private void RetarderIconUpdate(DataBusObject dataBusObject)
        {
            // Values that are not a boxed float are ignored. Otherwise the same engine, key and
            // animation gate as in ApplyOnPanel applies, and the image lights only at exactly 1.
            if (dataBusObject.Value is float)
            {
                if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                {
                    if (!_isInitialAnimation)
                    {
                        bool set = (float)dataBusObject.Value == 1;
                        SetActive(_descBrakes.MaxRetarderLevel, set);
                    }
                }
            }
        }
    }
}
