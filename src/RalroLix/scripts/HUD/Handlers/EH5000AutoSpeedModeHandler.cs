/*
 * Shows which automatic speed mode (cruise, off or retarder) is selected on an EH5000 panel.
 * Ignition changes drive a small state machine. The first key value other than -1 lights every
 * indicator for two seconds through the InitialAnimation coroutine, after which the panel falls
 * back to showing Off. A return to -1 hides everything and cancels the coroutine. After that,
 * SetIsSpeedSetActive lights the image for the AutoSpeedMode bus value when a speed set becomes
 * active and goes back to Off when it is cleared; these updates are ignored while the key is -1 or
 * the animation runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VehiclePhysics.Specialized;

namespace TellaDor.HUD
{
    public class EH5000AutoSpeedModeHandler : TruckPanelHandler
    {
        private HDES_EH5000_AutoSpeedMode _descAutoSpeedMode;
        private bool _isEngineRunning = false;
        private bool _isInitialAnimation = false;
        /// <summary>
        /// -1 means the ignition key is off and any other value means on; IndicatorsAnimation is
        /// the only writer.
        /// </summary>
        private int _keyState = -1;
        /// <summary>
        /// Seeded from the bus in InitializeComponent after the base call, then kept current by
        /// SetIsSpeedSetActive.
        /// </summary>
        private bool _IsSpeedSetActive;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descAutoSpeedMode = GetComponent<HDES_EH5000_AutoSpeedMode>();

            base.InitializeComponent(screen, descriptor);
            _IsSpeedSetActive = (bool)new DataBusObject(DataBusKey.IsSpeedSetActive, GetValue(DataBusKey.IsSpeedSetActive, false)).Value;
        }

        protected override void InitDict()
        {
            base.InitDict();
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IsSpeedSetActive, SetIsSpeedSetActive);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IsSpeedSetActive, SetIsSpeedSetActive);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();

            ForceDisplayIndicators(false);
        }

        /// <summary>
        /// Optional images are skipped when the descriptor leaves them null; every km/h text
        /// follows the same state.
        /// </summary>
        private void DisplayIndicators(bool state)
        {
            if (_descAutoSpeedMode.AutoCruise != null)
            {
                SetActive(_descAutoSpeedMode.AutoCruise, state);
            }

            if (_descAutoSpeedMode.Off != null)
            {
                SetActive(_descAutoSpeedMode.Off, state);
            }

            if (_descAutoSpeedMode.AutoRetard != null)
            {
                SetActive(_descAutoSpeedMode.AutoRetard, state);
            }

            if (_descAutoSpeedMode.InitAnimDefault != null)
            {
                _descAutoSpeedMode.InitAnimDefault.gameObject.SetActive(state);
            }

            foreach (Text kmPerHourText in _descAutoSpeedMode.KmPerHourIconsInPanel)
            {
                SetActive(kmPerHourText, state);
            }
        }

        private void ForceDisplayIndicators(bool state)
        {
            if (_descAutoSpeedMode.AutoCruise != null)
            {
                SetActive(_descAutoSpeedMode.AutoCruise, state);
            }

            if (_descAutoSpeedMode.Off != null)
            {
                SetActive(_descAutoSpeedMode.Off, state);
            }

            if (_descAutoSpeedMode.AutoRetard != null)
            {
                SetActive(_descAutoSpeedMode.AutoRetard, state);
            }

            if (_descAutoSpeedMode.InitAnimDefault != null)
            {
                _descAutoSpeedMode.InitAnimDefault.gameObject.SetActive(state);
            }

            foreach (Text kmPerHourText in _descAutoSpeedMode.KmPerHourIconsInPanel)
            {
                SetActive(kmPerHourText, state);
            }
        }

        /// <summary>
        /// Only two transitions act. Going from -1 to another value starts the two-second
        /// animation, and going from another value back to -1 hides all indicators and stops it. A
        /// change between two values other than -1 only updates _keyState. The coroutine is started
        /// and stopped by its name string, so renaming InitialAnimation breaks both calls.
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

        /// <summary>
        /// _isInitialAnimation blocks SetIsSpeedSetActive for the two seconds. Afterwards
        /// everything is hidden and only the Off image is lit, whatever the bus holds at that
        /// moment.
        /// </summary>
        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;

            ForceDisplayIndicators(true);

            yield return new WaitForSeconds(seconds);

            _isInitialAnimation = false;

            DisplayIndicators(false);

            setDefaultSpeedModeInPanel();
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        private void SetSpeedModeInPanel(DataBusObject dataBusObject)
        {
        }

        /// <summary>
        /// Treats an image as lit when its color alpha is exactly 1. It checks AutoCruise, Off and
        /// AutoRetard in that order, returns the first match, and returns null when none is fully
        /// opaque.
        /// </summary>
        private Image ActiveImage()
        {
            if (_descAutoSpeedMode.AutoCruise.color.a == 1f) return _descAutoSpeedMode.AutoCruise;

            if (_descAutoSpeedMode.Off.color.a == 1f) return _descAutoSpeedMode.Off;

            if (_descAutoSpeedMode.AutoRetard.color.a == 1f) return _descAutoSpeedMode.AutoRetard;

            return null;
        }

        private void setDefaultSpeedModeInPanel()
        {
            SetActive(_descAutoSpeedMode.AutoRetard, false);
            SetActive(_descAutoSpeedMode.Off, true);
            SetActive(_descAutoSpeedMode.AutoCruise, false);
        }

        private void SetIsSpeedSetActive(DataBusObject dataBusObject)
        {
            _IsSpeedSetActive = (bool)dataBusObject.Value;

            // The new flag is stored even when drawing is suppressed, so the field stays current
            // while the key is off or the animation runs.
            if (_keyState != -1 && !_isInitialAnimation)
            {
                if (_IsSpeedSetActive)
                {
                    // The lit image is turned off before the new one is lit, so only one mode
                    // image shows. The mode is read from AutoSpeedMode with 0 as the default and
                    // cast to the controller's enum; a value matching no case leaves all three
                    // dark.
                    if (ActiveImage() != null)
                    {
                        SetActive(ActiveImage(), false);
                    }

                    VPDieselElectricController.AutoSpeedMode speedMode = (VPDieselElectricController.AutoSpeedMode)new DataBusObject(DataBusKey.AutoSpeedMode, GetValue(DataBusKey.AutoSpeedMode, 0)).Value;

                    switch (speedMode)
                    {
                        case VPDieselElectricController.AutoSpeedMode.Retarder:
                            SetActive(_descAutoSpeedMode.AutoRetard, true);
                            break;

                        case VPDieselElectricController.AutoSpeedMode.Off:
                            SetActive(_descAutoSpeedMode.Off, true);
                            break;

                        case VPDieselElectricController.AutoSpeedMode.Cruise:
                            SetActive(_descAutoSpeedMode.AutoCruise, true);
                            break;
                    }
                }
                else
                {
                    setDefaultSpeedModeInPanel();
                }
            }
        }
    }
}
