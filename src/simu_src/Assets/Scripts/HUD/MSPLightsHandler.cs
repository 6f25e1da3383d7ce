using System.Collections.Generic;
using UnityEngine.UI;
using TellaDor.Services;
using VehicleDynamics;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the light indicators of a machine's panel: lights follow the data bus while the key is in contact
    /// or the engine runs (after a lamp test when contact is given), and the blinkers blink while their light or
    /// the warning lights are on. Subclasses register their sprites and say how to show and force them.
    /// </summary>
    public abstract class MSPLightsHandler : TruckPanelHandler
    {
        protected const float BlinkRate = 0.3f;

        protected IgnitionState _keyState = IgnitionState.Off;
        protected bool _isEngineRunning;
        protected bool _isInitialAnimation;

        private bool _isLeftBlinking;
        private bool _isRightBlinking;
        private IEnumerator<float> _leftBlinkCoroutine;
        private IEnumerator<float> _rightBlinkCoroutine;

        /// <summary>Shows the indicators with their data bus values (state when the bus has none).</summary>
        protected abstract void DisplayIndicators(bool state);

        /// <summary>Shows or hides all the indicators whatever the bus says.</summary>
        protected abstract void ForceDisplayIndicators(bool state);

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
            ForceDisplayIndicators(false);
        }

        protected bool IsPanelOn()
        {
            return _isEngineRunning || _keyState == IgnitionState.Drive;
        }

        protected virtual void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            _keyState = (IgnitionState)(int)dataBusObject.Value;
            if (_keyState == IgnitionState.Drive && !_isEngineRunning)
            {
                coroutineService.StartCoroutine(this, InitialAnimation(2f));
            }
            else if (_keyState == IgnitionState.Off)
            {
                ForceDisplayIndicators(false);
            }
        }

        private IEnumerator<float> InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            DisplayIndicators(false);
            _isInitialAnimation = false;
        }

        protected virtual void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            if (_keyState == IgnitionState.Off && !_isEngineRunning)
            {
                ForceDisplayIndicators(false);
            }
            else
            {
                DisplayIndicators(false);
            }
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (IsPanelOn())
            {
                base.ApplyOnPanel(dataBusObject);
            }
            else
            {
                foreach (Image sprite in sprites[dataBusObject.Id])
                {
                    SetActive(sprite, false);
                }
            }
        }

        /// <summary>Starts or stops the blinking of the blinker sprites after the bus; called every frame.</summary>
        protected void CheckBlinkers(Image leftBlinker, Image rightBlinker)
        {
            if (!_isInitialAnimation && IsPanelOn())
            {
                bool isLeftActive = ReadBool(DataBusKey.LeftBlinkerLights);
                bool isRightActive = ReadBool(DataBusKey.RightBlinkerLights);
                bool isWarningActive = ReadBool(DataBusKey.WarningLights);

                if (_isLeftBlinking && !(isLeftActive || isWarningActive))
                {
                    _isLeftBlinking = false;
                }
                if (_isRightBlinking && !(isRightActive || isWarningActive))
                {
                    _isRightBlinking = false;
                }
                if ((isLeftActive || isWarningActive) && !_isLeftBlinking)
                {
                    _leftBlinkCoroutine = Blink(leftBlinker, true);
                    coroutineService.StartCoroutine(this, _leftBlinkCoroutine);
                }
                if ((isRightActive || isWarningActive) && !_isRightBlinking)
                {
                    _rightBlinkCoroutine = Blink(rightBlinker, false);
                    coroutineService.StartCoroutine(this, _rightBlinkCoroutine);
                }
                return;
            }

            if (_isLeftBlinking || _isRightBlinking)
            {
                StopBlinking();
                SetActive(leftBlinker, false);
                SetActive(rightBlinker, false);
            }
        }

        private void StopBlinking()
        {
            if (ObjectUtil.IsNotNull(_leftBlinkCoroutine))
            {
                coroutineService.StopCoroutine(this, _leftBlinkCoroutine);
            }
            if (ObjectUtil.IsNotNull(_rightBlinkCoroutine))
            {
                coroutineService.StopCoroutine(this, _rightBlinkCoroutine);
            }
            _leftBlinkCoroutine = null;
            _rightBlinkCoroutine = null;
            _isLeftBlinking = false;
            _isRightBlinking = false;
        }

        private bool ReadBool(DataBusKey id)
        {
            DataBusObject response;
            return databus.TryRead(id, out response) && (bool)response.Value;
        }

        private IEnumerator<float> Blink(Image blinker, bool left)
        {
            bool lastStatus = false;
            SetActive(blinker, false);
            SetBlinking(left, true);

            while (left ? _isLeftBlinking : _isRightBlinking)
            {
                lastStatus = !lastStatus;
                SetActive(blinker, lastStatus);
                yield return CoroutineUtils.WaitForSeconds(BlinkRate);
            }

            SetActive(blinker, false);
        }

        private void SetBlinking(bool left, bool blinking)
        {
            if (left)
            {
                _isLeftBlinking = blinking;
            }
            else
            {
                _isRightBlinking = blinking;
            }
        }
    }
}
