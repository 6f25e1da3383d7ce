using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the gauges (bars, needles, sliders) of a mining machine's panel. The gauges light up for a lamp test
    /// when the contact is given with the engine stopped, then show their values while the contact is given or the
    /// engine runs, and go dark when the key is taken out. Values the bus does not carry (oil pressure, oil and
    /// cooling liquid temperatures) are shown as plausible fake values that the subclasses move on breakdowns.
    /// </summary>
    public abstract class MSPIndicatorsHandler : TruckPanelHandler
    {
        /// <summary>
        /// Ignition key positions (IgnitionKey on the data bus) as the machine panels name them:
        /// Run = -1 is the key taken out (panel dark), Off = 0 is the contact given with the engine stopped
        /// (the gauges show their values), Start = 1 is the key turned to start the engine.
        /// </summary>
        protected static class IgnitionState
        {
            public const int Run = -1;
            public const int Off = 0;
            public const int Start = 1;
        }

        private const float InitialAnimationSeconds = 2f;

        protected int _keyState = IgnitionState.Run;
        protected bool _isEngineRunning;
        protected bool _isInitialAnimation;

        protected float _fakeOilPressure;
        protected float _fakeOilHydraPressure;
        protected float _fakeCoolingLiquidTemperature;
        protected float _fakeOilTempereature;

        private IEnumerator<float> _initialAnimationCoroutine;

        /// <summary>Shows the gauges with their values (false) or hides them (true).</summary>
        protected abstract void DisplayIndications(bool state);

        /// <summary>Lights (true) or darkens (false) all the gauges whatever the values.</summary>
        protected abstract void ForceDisplayIndicators(bool state);

        public virtual void Awake()
        {
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _fakeOilPressure = 0.5f + Random.Range(0f, 0.1f);
            _fakeOilHydraPressure = 0.5f + Random.Range(0f, 0.1f);
            _fakeCoolingLiquidTemperature = 0.5f + Random.Range(0f, 0.1f);
            _fakeOilTempereature = 0.5f + Random.Range(0f, 0.1f);

            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _keyState = GetValue(DataBusKey.IgnitionKey, IgnitionState.Run);
            _isEngineRunning = GetValue(DataBusKey.EngineRunning, false);
        }

        protected bool IsPanelOn()
        {
            return _isEngineRunning || _keyState == IgnitionState.Off;
        }

        protected virtual void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            if (_keyState == IgnitionState.Off && !_isEngineRunning)
            {
                StopInitialAnimation();
                _initialAnimationCoroutine = InitialAnimation(InitialAnimationSeconds);
                coroutineService.StartCoroutine(this, _initialAnimationCoroutine);
            }
            else if (_keyState == IgnitionState.Run)
            {
                StopInitialAnimation();
                ForceDisplayIndicators(false);
            }
        }

        private IEnumerator<float> InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            _isInitialAnimation = false;
            DisplayIndications(false);
        }

        private void StopInitialAnimation()
        {
            if (ObjectUtil.IsNotNull(_initialAnimationCoroutine))
            {
                coroutineService.StopCoroutine(this, _initialAnimationCoroutine);
                _initialAnimationCoroutine = null;
            }
            _isInitialAnimation = false;
        }

        protected virtual void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            if (IsPanelOn())
            {
                if (!_isInitialAnimation)
                {
                    DisplayIndications(false);
                }
            }
            else
            {
                ForceDisplayIndicators(false);
            }
        }

        /// <summary>Lights the segments of the bar up to the value, while the panel is on and out of the lamp test.</summary>
        protected void DrawBarFakeValues(float value, AbstractHComponentDescriptor.Bar bar)
        {
            if (!IsPanelOn() || _isInitialAnimation)
            {
                return;
            }

            float min = bar.MinValue;
            float max = bar.MaxValue;
            for (int i = 0; i < bar.BarComponents.Length; i++)
            {
                SetActive(bar.BarComponents[i], value >= ((max - min) / bar.BarComponents.Length) * i + min);
            }
        }

        protected void EnableBar(Image[] barComponents, bool state)
        {
            SetImagesActive(barComponents, state);
        }
    }
}
