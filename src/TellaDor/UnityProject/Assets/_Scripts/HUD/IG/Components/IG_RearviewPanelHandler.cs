/*
 * Shows a blind spot warning image in one side mirror of the HUD. Its colour, and whether it
 * blinks, come from the main vehicle's blind spot perception, the engine state and the blinker
 * state. PostInject stores the services and registers data bus listeners once the bus is ready.
 * Engine changes redraw the image at once, while blinker changes only update flags. Update runs
 * CheckBlindSpot every frame, and it redraws only when the perception or blinker flag for this
 * mirror's side differs from the last value acted on. The same class serves either mirror, chosen
 * by isRightRearview.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Concurrent;
using System.Linq;
using VehicleDynamics;
using Perception;
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD
{
    public class IG_RearviewPanelHandler : MonoBehaviour
    {
        #region [Public Attributes]
        public Image BlindSpotImage;
        public Image LaneImage;

        /// <summary>
        /// Selects which side's perception and blinker state this instance follows. False means the
        /// left mirror.
        /// </summary>
        public bool isRightRearview
        {
            get { return _isRightRearview; }
            set { _isRightRearview = value; }
        }
        #endregion

        #region [Private Attributes]
        /// <summary>
        /// The running blink coroutine, or null. It is kept so it can be stopped before the image
        /// is recoloured or hidden.
        /// </summary>
        protected IEnumerator animRoutine = null;

        private bool _isRightRearview = false;

        private bool _isEngineRunning = false;
        /// <summary>
        /// Blind spot flags for each side as of the last redraw. CheckBlindSpot compares them with
        /// perception every frame.
        /// </summary>
        private bool _isEntityInBlindSpotOnTheLeft = false;
        private bool _isEntityInBlindSpotOnTheRight = false;
        /// <summary>
        /// Blinker states from the data bus. Each is true while the blinker on that side is on.
        /// </summary>
        private bool _activeLeftBlindSpot = false;
        private bool _activeRightBlindSpot = false;
        /// <summary>
        /// Blinker state at the last redraw, so a blinker change on its own also triggers a redraw.
        /// </summary>
        private bool _RightBlindSpotLastState = false;
        private bool _LeftBlindSpotLastState = false;

        /// <summary>
        /// Seconds between blink toggles, which gives one on/off cycle every 0.6 seconds.
        /// </summary>
        private const float BlinkRate = 0.3F;

        private IDataBusService databus;
        /// <summary>
        /// Makes sure RegisterChangedValue subscribes at most once, whether PostInject or the ready
        /// event calls it first.
        /// </summary>
        private bool registered = false;

        private IVehicleService vehicleService;
        private IVehiclePerceptionController vehiclePerception;
        #endregion

        #region [Public methods]


        [Inject]
        public void PostInject(IVehicleService _vehicleService, IDataBusService dataBusService)
        {
            vehicleService = _vehicleService;
            this.vehicleService.SubscribeVehicleReady(onServiceReady);
            this.databus = dataBusService;
            // If the bus is not ready yet, registration waits for its ready event.
            if (!databus.IsServiceReady)
            {
                databus.OnServiceReady += OnDataBusServiceReady;
            }
            else
            {
                this.RegisterChangedValue();
            }
        }

        private void OnDataBusServiceReady(IService service)
        {
            this.RegisterChangedValue();
        }

        private void onServiceReady()
        {
            vehiclePerception = vehicleService.MainVehicle.PerceptionController;
        }

        private void RegisterChangedValue()
        {
            if (databus.IsServiceReady && !registered)
            {
                this.registered = true;
                this.databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, this.IsEngineRunning);
                this.databus.SubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, HandleLeftBlinkerLights);
                this.databus.SubscribeOnChangeValue(DataBusKey.RightBlinkerLights, HandleRightBlinkerLights);
                // Seeds the engine state from the bus's current value, or false if there is none.
                // This is needed because a change listener only fires on later changes.
                IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, this.GetValue(DataBusKey.EngineRunning, false)));
            }
        }

        /// <summary>
        /// Unity Start method
        /// </summary>
        void Start()
        {
            _isEntityInBlindSpotOnTheLeft = false;
            _isEntityInBlindSpotOnTheRight = false;
            _isEngineRunning = false;
            // Starts with the image hidden and the cached flags cleared.
            this.HideRearview();
        }

        private void OnDestroy()
        {
            if (this.registered)
            {
                this.databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, this.IsEngineRunning);
                this.registered = false;
            }
        }

        /// <summary>
        /// Unity Update method
        /// </summary>
        void Update()
        {
            CheckBlindSpot();
        }

        /// <summary>
        /// Used to check if there are any object in blind spot
        /// </summary>
        private void CheckBlindSpot()
        {
            // There is nothing to compare until the vehicle is ready and its perception controller
            // is stored.
            if(ObjectUtil.IsNull(vehiclePerception))
            {
                return;
            }
            if (!_isRightRearview)
            {
                // Redraws when either the left perception flag or the left blinker changes. Both
                // cached values are updated before the redraw, so the next frame sees no change.
                if (vehiclePerception.IsEntityInBlindSpotOnTheLeft != _isEntityInBlindSpotOnTheLeft ||
                    _LeftBlindSpotLastState != _activeLeftBlindSpot)
                {
                    _isEntityInBlindSpotOnTheLeft = vehiclePerception.IsEntityInBlindSpotOnTheLeft;
                    _LeftBlindSpotLastState = _activeLeftBlindSpot;
                    ShowBlindSpotInRearview();
                }
            }
            else
            {
                if (vehiclePerception.IsEntityInBlindSpotOnTheRight != _isEntityInBlindSpotOnTheRight ||
                    _RightBlindSpotLastState != _activeRightBlindSpot)
                {
                    _isEntityInBlindSpotOnTheRight = vehiclePerception.IsEntityInBlindSpotOnTheRight;
                    _RightBlindSpotLastState = _activeRightBlindSpot;
                    ShowBlindSpotInRearview();
                }
            }
        }

        /// <summary>
        /// set the current color and show/hide the image of the blind spot 
        /// </summary>
        private void ShowBlindSpotInRearview()
        {
            // The image appears only when the engine is running and the vehicle's blind spot
            // sensor is enabled. Otherwise it is hidden.
            if (_isEngineRunning && vehiclePerception.IsBlindSpotSensorEnabled)
            {
                // Stops any blink and restores full alpha, so a new colour starts visible.
                if (animRoutine != null)
                {
                    StopCoroutine(animRoutine);
                    animRoutine = null;
                    BlindSpotImage.CrossFadeAlpha(1, 0f, true);
                }
                // Colour rule for this mirror's side. An entity on that side with that side's
                // blinker on gives red and blinking. An entity on that side without the blinker
                // gives orange. No entity on that side gives green.
                if (vehiclePerception.IsEntityInBlindSpot)
                {
                    if (_isRightRearview)
                    {
                        if (_isEntityInBlindSpotOnTheRight)
                        {
                            if (_activeRightBlindSpot)
                            {
                                BlindSpotImage.color = HUDDefaultConstants.RedColor;
                                animRoutine = BlinkingBlindSpot(BlindSpotImage);
                                StartCoroutine(animRoutine);
                            }
                            else
                            {
                                BlindSpotImage.color = HUDDefaultConstants.OrangeColor;
                            }
                        }
                        else
                        {
                            BlindSpotImage.color = HUDDefaultConstants.GreenColor;
                        }
                    }
                    else
                    {
                        if (_isEntityInBlindSpotOnTheLeft)
                        {
                            if (_activeLeftBlindSpot)
                            {
                                BlindSpotImage.color = HUDDefaultConstants.RedColor;
                                animRoutine = BlinkingBlindSpot(BlindSpotImage);
                                StartCoroutine(animRoutine);
                            }
                            else
                            {
                                BlindSpotImage.color = HUDDefaultConstants.OrangeColor;
                            }
                        }
                        else
                        {
                            BlindSpotImage.color = HUDDefaultConstants.GreenColor;
                        }
                    }
                }
                else
                {
                    // Green when no entity is in any blind spot.
                    BlindSpotImage.color = HUDDefaultConstants.GreenColor;
                }

                BlindSpotImage.gameObject.SetActive(true);
            }
            else
            {
                HideRearview();
            }
        }

        /// <summary>
        /// Hide the rearview on the panel
        /// </summary>
        private void HideRearview()
        {
            // Stops the blink first so the image is not left faded when it is shown again.
            if (animRoutine != null)
            {
                StopCoroutine(animRoutine);
                animRoutine = null;
                BlindSpotImage.CrossFadeAlpha(1, 0f, true);
            }

            BlindSpotImage.gameObject.SetActive(false);
        }

        /// <summary>
        ///  Event to indicate the engine state
        /// </summary>
        /// <param name="dataBusObject"></param>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            ShowBlindSpotInRearview();
        }

        private void HandleLeftBlinkerLights(DataBusObject data)
        {
            // Keeps the previous value if the object carries another key. The redraw happens on
            // the next CheckBlindSpot.
            _activeLeftBlindSpot = data.Id.Equals(DataBusKey.LeftBlinkerLights) ? (bool)data.Value : _activeLeftBlindSpot;
        }

        private void HandleRightBlinkerLights(DataBusObject data)
        {
            _activeRightBlindSpot = data.Id.Equals(DataBusKey.RightBlinkerLights) ? (bool)data.Value : _activeRightBlindSpot;
        }
        #endregion

        #region [Private methods]

        /// <summary>
        /// Gets the value from a DataBusKey.
        /// </summary>
        private T GetValue<T>(DataBusKey id, T defaultValue)
        {
            // Returns defaultValue when the bus has no entry for id. Otherwise it casts the stored
            // value to T.
            DataBusObject obj;
            if (!databus.TryRead(id, out obj))
            {
                return defaultValue;
            }
            else
            {
                return (T)obj.Value;
            }
        }

        /// <summary>
        /// Co-routine to fade the colors. Its used to blink  image.
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        private IEnumerator BlinkingBlindSpot(Image image)
        {
            // Alpha 0 is set first, but the loop flips it to 1 in the same frame, so blinking
            // starts visible. A duration of 0 makes each change immediate. The loop runs until the
            // coroutine is stopped.
            float lastStatus = 0F;
            image.CrossFadeAlpha(lastStatus, 0f, true);

            while (true)
            {
                // Flips alpha between 0 and 1 every BlinkRate seconds.
                lastStatus = lastStatus == 0F ? 1F : 0F;

                image.CrossFadeAlpha(lastStatus, 0f, true);

                yield return new WaitForSeconds(BlinkRate);
            }
        }
        #endregion
    }
}
