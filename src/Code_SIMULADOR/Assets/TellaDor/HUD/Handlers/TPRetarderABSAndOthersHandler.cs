/*
 * Shows and hides truck panel warning images (ABS, ESP, ASR, hand brake, retarder levels, belt,
 * wiper, breakdowns, locked doors and others) from data bus values, input events and vehicle
 * component events. An image shows only while the panel is live, meaning the engine runs or the
 * ignition key state is 0; otherwise it is forced off. Key state 0 with the engine off starts a
 * two-second sweep through ForceDisplayIndicators(true), after which DisplayIndicators restores
 * real values from the bus. Breakdown, belt, brake and steering states are cached in fields so
 * DisplayIndicators can redraw them, and door or ramp failures flash a locked-doors image for
 * three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDatabase;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.HUD
{

    /// <summary>
    /// Handler for ABS, ESP, ASR status, retarder, Hand Brake, whipper, belt...
    /// </summary>
    public class TPRetarderABSAndOthersHandler : TruckPanelHandler, IInitializeInScene
    {

        /// <summary>
        /// Zenject calls this with the services. The fields are stored before registering with the
        /// orchestrator, so they are already set when InitializeInScene reads inputService and
        /// vehicleService.
        /// </summary>
        [Inject]
        public void Inject(IVehicleWiperManager wiperManager, IInputService inputService, IVehicleService vehicleService, IOrchestrator orchestrator)
        {
            this.wiperManager = wiperManager;
            this.inputService = inputService;
            this.vehicleService = vehicleService;

            SubscribeToFlow(orchestrator);
        }

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
        }

        private IVehicleWiperManager wiperManager;

        /// <summary>
        /// The last panel breakdown reported, stored as an int BreakdownType value, or -1 for none.
        /// DisplayIndicators switches on it to restore the matching breakdown image after the panel
        /// is re-enabled.
        /// </summary>
        private int currentVehicleBreakdown = -1;

        private IInputService inputService;

        private IVehicleService vehicleService;

        private IDoorCollection doorsOfMainVehicle;

        private IRampControl rampOfMainVehicle;

        /// <summary>
        /// Ignition key state from the bus. It is -1 until the first IgnitionKey value arrives, so
        /// indicators stay hidden until then unless the engine runs.
        /// </summary>
        private int _keyState = -1;

        private bool _isEngineRunning = false;

        /// <summary>
        /// Cached brake-failure and steering breakdown flags, written by OnVehicleBreakdown and
        /// reapplied by DisplayIndicators.
        /// </summary>
        private bool serviceBrakeState = false;

        private bool steeringSystemState = false;

        /// <summary>
        /// Belt image state, true while the belt input reads as not held. It is refreshed on every
        /// belt press and release, not only at scene start.
        /// </summary>
        private bool initialStateBelt = false;

        /// <summary>
        /// Set from VehicleStaticInfo; when true, ApplyOnPanel skips the IsTrailerBrake key.
        /// </summary>
        private bool _isBus = false;



        /// <summary>
        /// Input action id for the belt button, used for the start-up read and for both the press
        /// and release subscriptions.
        /// </summary>
        private const int actionBelt = 32;

        private HDES_TP_RetarderAbsAsrOthers _descRetarderAbsAsrOthers;

        /// <summary>
        /// Handle of the running sweep, returned by coroutineService. Ignition key -1 or an engine
        /// stop uses it to cancel the sweep.
        /// </summary>
        private IEnumerator<float> coroutine;

        public void InitializeInScene()
        {
            // The belt image starts lit when the belt input is not held at scene start.
            initialStateBelt = !inputService.GetButton(actionBelt);

            SubscribeToDoorAndRampInput();
        }

        /// <summary>
        /// Door and ramp components are fetched from the main vehicle and either may be absent, so
        /// each handler is attached only when its component is found. The same two fields later
        /// decide what is detached.
        /// </summary>
        private void SubscribeToDoorAndRampInput()
        {
            doorsOfMainVehicle = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IDoorCollection>();
            if (doorsOfMainVehicle.IsNotNull())
            {
                doorsOfMainVehicle.OnCloseFailed += OnCloseDoorFailed;
            }

            rampOfMainVehicle = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IRampControl>();
            if (rampOfMainVehicle.IsNotNull())
            {
               rampOfMainVehicle.OnRetractingFailed += onRetractingFailed;
            }
        }

        /// <summary>
        /// Detaches only what SubscribeToDoorAndRampInput attached, by checking the same fields it
        /// filled.
        /// </summary>
        private void UnsubscribeToDoorAndRampInput()
        {
            if (doorsOfMainVehicle.IsNotNull())
            {
                doorsOfMainVehicle.OnCloseFailed -= OnCloseDoorFailed;
            }

            if (rampOfMainVehicle.IsNotNull())
            {
                rampOfMainVehicle.OnRetractingFailed -= onRetractingFailed;
            }
        }

        private void OnDestroy()
        {
            UnsubscribeToDoorAndRampInput();
        }

        /// <summary>
        /// Maps bus keys to images for the base ApplyOnPanel. The optional images (differential
        /// lock and both stop requests) are added only when the descriptor has them. SubscribeToBus
        /// repeats the same checks, so every key routed to ApplyOnPanel has an entry in sprites.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.HandBrake, _descRetarderAbsAsrOthers.HandBrake);
            AddSprite(DataBusKey.Asr, _descRetarderAbsAsrOthers.ASR);
            AddSprite(DataBusKey.Abs, _descRetarderAbsAsrOthers.ABS);
            AddSprite(DataBusKey.Esp, _descRetarderAbsAsrOthers.ESP);
            AddSprite(DataBusKey.AsrEngaged, _descRetarderAbsAsrOthers.ASREngaged);
            AddSprite(DataBusKey.EspEngaged, _descRetarderAbsAsrOthers.ESPEngaged);
            if (_descRetarderAbsAsrOthers.DifferentialLock.IsNotNull())
            {
                AddSprite(DataBusKey.DifferentialLock, _descRetarderAbsAsrOthers.DifferentialLock);
            }
            if (_descRetarderAbsAsrOthers.StopRequestedCommon.IsNotNull())
            {
                AddSprite(DataBusKey.StopRequestedByCommon, _descRetarderAbsAsrOthers.StopRequestedCommon);
            }
            if (_descRetarderAbsAsrOthers.StopRequestedHandicapped.IsNotNull())
            {
                AddSprite(DataBusKey.StopRequestedByHandicapped, _descRetarderAbsAsrOthers.StopRequestedHandicapped);
            }
            AddSprite(DataBusKey.TirePressureFailure, _descRetarderAbsAsrOthers.TirePressure);
            AddSprite(DataBusKey.StabilitySensor, _descRetarderAbsAsrOthers.StabilitySensor);
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descRetarderAbsAsrOthers = GetComponent<HDES_TP_RetarderAbsAsrOthers>();
            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.Asr, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.Abs, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.Esp, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.AsrEngaged, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.EspEngaged, ApplyOnPanel);
            // Retarder has no sprites entry; DrawRetarder maps its integer level to the logo and
            // level images.
            databus.SubscribeOnChangeValue(DataBusKey.Retarder, DrawRetarder);
            if (_descRetarderAbsAsrOthers.DifferentialLock.IsNotNull())
            {
                databus.SubscribeOnChangeValue(DataBusKey.DifferentialLock, ApplyOnPanel);
            }
            if (_descRetarderAbsAsrOthers.StopRequestedCommon.IsNotNull())
            {
                databus.SubscribeOnChangeValue(DataBusKey.StopRequestedByCommon, ApplyOnPanel);
            }
            if (_descRetarderAbsAsrOthers.StopRequestedHandicapped.IsNotNull())
            {
                databus.SubscribeOnChangeValue(DataBusKey.StopRequestedByHandicapped, ApplyOnPanel);
            }
            databus.SubscribeOnChangeValue(DataBusKey.TirePressureFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.StabilitySensor, ApplyOnPanel);
            // Wiper events are optional. Without a manager, DisplayIndicators sets the wiper image
            // from its state argument instead.
            if (wiperManager.IsNotNull())
            {
                wiperManager.OnPlayWiper += OnWiper;
                wiperManager.OnStopWiper += OnStopWiper;
            }
            // Press and release both go to BeltEvent, which reads the button state itself rather
            // than relying on the event type.
            inputService.SubscribeButtonPressed(BeltEvent, actionBelt);
            inputService.SubscribeButtonReleased(BeltEvent, actionBelt);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            // Breakdown uses the write subscription, unlike the other keys. OnVehicleBreakdown
            // then dispatches on the breakdown id.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.SubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleGraphic);
        }

        /// <summary>
        /// Must mirror SubscribeToBus key for key, including the optional-image checks, so every
        /// handler added there is removed.
        /// </summary>
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.Asr, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Abs, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Esp, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.AsrEngaged, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.EspEngaged, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Retarder, DrawRetarder);
            if (_descRetarderAbsAsrOthers.DifferentialLock.IsNotNull())
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.DifferentialLock, ApplyOnPanel);
            }
            if (_descRetarderAbsAsrOthers.StopRequestedCommon.IsNotNull())
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.StopRequestedByCommon, ApplyOnPanel);
            }
            if (_descRetarderAbsAsrOthers.StopRequestedHandicapped.IsNotNull())
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.StopRequestedByHandicapped, ApplyOnPanel);
            }
            databus.UnsubscribeOnChangeValue(DataBusKey.TirePressureFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.StabilitySensor, ApplyOnPanel);
            if (wiperManager.IsNotNull())
            {
                wiperManager.OnPlayWiper -= OnWiper;
                wiperManager.OnStopWiper -= OnStopWiper;
            }
            inputService.UnsubscribeButtonPressed(BeltEvent, actionBelt);
            inputService.UnsubscribeButtonReleased(BeltEvent, actionBelt);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.UnsubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleGraphic);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // The vehicle with id 0 is the fallback when the bus has no VehicleStaticInfo yet, so
            // _isBus is set before the first panel update.
            var mainVehicle = vehicledb.GetById(0);
            SetVehicleGraphic(new DataBusObject(DataBusKey.VehicleStaticInfo, GetValue(DataBusKey.VehicleStaticInfo, mainVehicle)));
            // Starts in the engine-off state: any sweep is cancelled and every indicator is hidden
            // before live values arrive.
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        /// <summary>
        /// ABS, ASR and ESP images are inverted, shown when the bus value is false; for example,
        /// Abs = false lights the ABS image. Other keys go to the base handler, except
        /// IsTrailerBrake on a bus. When the panel is not live, every image for the key is hidden
        /// instead.
        /// </summary>
        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                if (dataBusObject.Id.Equals(DataBusKey.Abs) || dataBusObject.Id.Equals(DataBusKey.Asr) || dataBusObject.Id.Equals(DataBusKey.Esp))
                {
                    
                    foreach (var image in sprites[dataBusObject.Id])
                    {
                        SetActive(image, !(bool)dataBusObject.Value);
                    }
                }
                else
                {
                    // For a non-bus vehicle every key passes; for a bus, only IsTrailerBrake is
                    // filtered out.
                    if (!_isBus || _isBus && !dataBusObject.Id.Equals(DataBusKey.IsTrailerBrake))
                    {
                        base.ApplyOnPanel(dataBusObject);
                    }
                }
            }
            else
            {
                // This lookup needs the key to be in sprites; only keys added in InitDict are
                // routed here.
                foreach (var image in sprites[dataBusObject.Id])
                {
                    SetActive(image, false);
                }
            }
        }

        private void onRetractingFailed()
        {
            ShowForALimitedTime(_descRetarderAbsAsrOthers.LockedDoors);
        }

        private void OnCloseDoorFailed(int arg1, Door arg2)
        {
            ShowForALimitedTime(_descRetarderAbsAsrOthers.LockedDoors);
        }

        /// <summary>
        /// When live, the image is shown and a coroutine hides it three seconds later. Repeated
        /// failures each start their own coroutine, and each one hides the image three seconds
        /// after it started.
        /// </summary>
        private void ShowForALimitedTime(Image image)
        {
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                SetActive(image, true);
                StartCoroutine(LateCall(image));
            }
            else
            {
                SetActive(image, false);
            }
        }
        /// <summary>
        /// Uses Unity's WaitForSeconds, so the delay follows scaled game time.
        /// </summary>
        private IEnumerator LateCall(Image image)
        {

            yield return new WaitForSeconds(3);
            SetActive(image, false);
        }

        /// <summary>
        /// Key state 0 with the engine off starts the two-second sweep, and key -1 cancels it and
        /// hides everything. Any other key value, or 0 while the engine runs, only stores the state
        /// for the live checks.
        /// </summary>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            if (_keyState == 0 && !_isEngineRunning)
            {
                coroutine = coroutineService.StartCoroutine(this, InitialAnimation(2));
            }
            else if (_keyState == -1)
            {
                coroutineService.StopCoroutine(this, coroutine);
                ForceDisplayIndicators(false);
            }
        }

        /// <summary>
        /// Lights the indicators, waits through the coroutine service's float-yielding wait, then
        /// restores real values with false as the default for keys the bus lacks.
        /// </summary>
        private IEnumerator<float> InitialAnimation(float seconds)
        {
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            DisplayIndicators(false);
        }

        /// <summary>
        /// An engine stop cancels any sweep and blanks the panel. An engine start redraws
        /// everything from the bus, with false as the default for missing values.
        /// </summary>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            if (!_isEngineRunning)
            {
                coroutineService.StopCoroutine(this, coroutine);
                ForceDisplayIndicators(false);
            }
            else
            {
                DisplayIndicators(false);
            }

        }

        /// <summary>
        /// Uses its values coming from data bus or its initial values.
        /// </summary>
        private void DisplayIndicators(bool state)
        {
            // With state false and no bus value, ABS, ASR and ESP appear lit because these three
            // are inverted, while HandBrake and the other direct keys appear off.
            SetActive(_descRetarderAbsAsrOthers.ASR, !GetValue(DataBusKey.Asr, state));
            SetActive(_descRetarderAbsAsrOthers.HandBrake, GetValue(DataBusKey.HandBrake, state));
            SetActive(_descRetarderAbsAsrOthers.ABS, !GetValue(DataBusKey.Abs, state));
            SetActive(_descRetarderAbsAsrOthers.ESP, !GetValue(DataBusKey.Esp, state));
            SetActive(_descRetarderAbsAsrOthers.ASREngaged, false);
            SetActive(_descRetarderAbsAsrOthers.ESPEngaged, false);
            // The retarder default is the int 0, which matches the int cast in DrawRetarder.
            DrawRetarder(new DataBusObject(DataBusKey.Retarder, GetValue(DataBusKey.Retarder, 0)));
            if (_descRetarderAbsAsrOthers.DifferentialLock.IsNotNull())
            {
                SetActive(_descRetarderAbsAsrOthers.DifferentialLock, GetValue(DataBusKey.DifferentialLock, state));
            }
            if (_descRetarderAbsAsrOthers.StopRequestedCommon.IsNotNull())
            {
                SetActive(_descRetarderAbsAsrOthers.StopRequestedCommon, GetValue(DataBusKey.StopRequestedByCommon, state));
            }
            if (_descRetarderAbsAsrOthers.StopRequestedHandicapped.IsNotNull())
            {
                SetActive(_descRetarderAbsAsrOthers.StopRequestedHandicapped, GetValue(DataBusKey.StopRequestedByHandicapped, state));
            }
            SetActive(_descRetarderAbsAsrOthers.TirePressure, GetValue(DataBusKey.TirePressureFailure, state));
            SetActive(_descRetarderAbsAsrOthers.StabilitySensor, GetValue(DataBusKey.StabilitySensor, state));
            // Belt, service brake and steering come from cached fields rather than the bus.
            SetActive(_descRetarderAbsAsrOthers.Belt, initialStateBelt);
            if (wiperManager.IsNotNull())
            {
                SetActive(_descRetarderAbsAsrOthers.Wiper, wiperManager.GetWiperStatus() > 0);
            }
            else
            {
                SetActive(_descRetarderAbsAsrOthers.Wiper, state);
            }
            // The additional-info frame is always shown here, whatever the state argument.
            SetActive(_descRetarderAbsAsrOthers.AdditionalInfoFrame, true);
            SetActive(_descRetarderAbsAsrOthers.ServiceBrake, serviceBrakeState);
            SetActive(_descRetarderAbsAsrOthers.SteeringSystemFailure, steeringSystemState);
            if (_descRetarderAbsAsrOthers.LockedDoors.IsNotNull())
            {
                SetActive(_descRetarderAbsAsrOthers.LockedDoors, false);
            }
            // At most one of the four breakdown images is lit; -1, or any value outside the four
            // cases, hides all four.
            switch (currentVehicleBreakdown)
            {
                case (int)BreakdownType.BrokenWheel:
                    SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                    SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                    SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                    SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, true);
                    break;
                case (int)BreakdownType.Puncture:
                    SetActive(_descRetarderAbsAsrOthers.Puncture, true);
                    SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                    SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                    SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                    break;
                case (int)BreakdownType.ClutchBroken:
                    SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                    SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                    SetActive(_descRetarderAbsAsrOthers.ClutchBroken, true);
                    SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                    break;
                case (int)BreakdownType.SuspensionFailure:
                    SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                    SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, true);
                    SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                    SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                    break;
                default:
                    SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                    SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                    SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                    SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                    break;
            }
        }

        /// <summary>
        /// Sets most indicators to state, but the engaged lamps, the four breakdown images, tire
        /// pressure and locked doors are always hidden. The retarder is drawn at level 5 when state
        /// is true, which lights all five levels only if the panel is live.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            SetActive(_descRetarderAbsAsrOthers.ASR, state);
            SetActive(_descRetarderAbsAsrOthers.HandBrake, state);
            SetActive(_descRetarderAbsAsrOthers.ABS, state);
            SetActive(_descRetarderAbsAsrOthers.ESP, state);
            SetActive(_descRetarderAbsAsrOthers.ASREngaged, false);
            SetActive(_descRetarderAbsAsrOthers.ESPEngaged, false);
            DrawRetarder(new DataBusObject(DataBusKey.Retarder, state ? 5 : 0));
            if (_descRetarderAbsAsrOthers.DifferentialLock.IsNotNull())
            {
                SetActive(_descRetarderAbsAsrOthers.DifferentialLock, state);
            }
            if (_descRetarderAbsAsrOthers.StopRequestedCommon.IsNotNull())
            {
                SetActive(_descRetarderAbsAsrOthers.StopRequestedCommon, state);
            }
            if (_descRetarderAbsAsrOthers.StopRequestedHandicapped.IsNotNull())
            {
                SetActive(_descRetarderAbsAsrOthers.StopRequestedHandicapped, state);
            }
            SetActive(_descRetarderAbsAsrOthers.StabilitySensor, state);
            SetActive(_descRetarderAbsAsrOthers.Belt, state);
            SetActive(_descRetarderAbsAsrOthers.Wiper, state);
            SetActive(_descRetarderAbsAsrOthers.AdditionalInfoFrame, state);
            SetActive(_descRetarderAbsAsrOthers.ServiceBrake, state);
            SetActive(_descRetarderAbsAsrOthers.SteeringSystemFailure, state);
            SetActive(_descRetarderAbsAsrOthers.Puncture, false);
            SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
            SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
            SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
            SetActive(_descRetarderAbsAsrOthers.TirePressure, false);
            if (_descRetarderAbsAsrOthers.LockedDoors.IsNotNull())
            {
                SetActive(_descRetarderAbsAsrOthers.LockedDoors, false);
            }
        }

        /// <summary>
        /// Level n lights the logo for n &gt;= 1 and level image k for n &gt;= k + 1; for example,
        /// value 3 lights levels 0, 1 and 2 and hides 3 and 4. A non-empty RetarderLevels must hold
        /// at least five entries, since indices 0 to 4 are read. Outside the live state, all of
        /// them are hidden.
        /// </summary>
        private void DrawRetarder(DataBusObject dataBusObject)
        {
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                // The bus value must be a boxed int, because unboxing to int requires that exact
                // type.
                int retarderValue = (int)dataBusObject.Value;
                if (_descRetarderAbsAsrOthers.RetarderLogo.IsNotNull())
                {
                    SetActive(_descRetarderAbsAsrOthers.RetarderLogo, retarderValue >= 1);
                }
                if (_descRetarderAbsAsrOthers.RetarderLevels.Length != 0)
                {
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[0], retarderValue >= 1);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[1], retarderValue >= 2);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[2], retarderValue >= 3);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[3], retarderValue >= 4);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[4], retarderValue >= 5);
                }
            }
            else
            {
                if (_descRetarderAbsAsrOthers.RetarderLogo.IsNotNull())
                {
                    SetActive(_descRetarderAbsAsrOthers.RetarderLogo, false);
                }

                if (_descRetarderAbsAsrOthers.RetarderLevels.Length != 0)
                {
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[0], false);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[1], false);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[2], false);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[3], false);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[4], false);
                }
            }
        }

        private void SetVehicleGraphic(DataBusObject dataBusObject)
        {
            // Only a UserVehicleHelper value changes _isBus; any other value leaves it unchanged.
            if (dataBusObject.Value is UserVehicleHelper)
            {
                UserVehicleHelper userVehicleHelper = dataBusObject.Value as UserVehicleHelper;
                _isBus = userVehicleHelper.IsBus();
            }
        }

        /// <summary>
        /// Wiper start lights the image only when the panel is live, while OnStopWiper always hides
        /// it.
        /// </summary>
        private void OnWiper(Animator animation)
        {
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                SetActive(_descRetarderAbsAsrOthers.Wiper, true);
            }
        }

        private void OnStopWiper()
        {
            SetActive(_descRetarderAbsAsrOthers.Wiper, false);
        }

        private void BeltEvent(InputEventData inputEventData)
        {
            // The state is read again from the event's action id, so press and release both settle
            // on the current state: lit while the button is not held. The cached value is updated
            // even when the panel is not live.
            initialStateBelt = !inputService.GetButton(inputEventData.GetActionId());
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                SetActive(_descRetarderAbsAsrOthers.Belt, initialStateBelt);
            }
            else
            {
                SetActive(_descRetarderAbsAsrOthers.Belt, false);
            }
        }

        /// <summary>
        /// Only Breakdown values are handled. For wheel, puncture, suspension and clutch, the type
        /// is recorded, and when the panel is live its image follows isBroken and a new breakdown
        /// hides the other three. A repair of any of these four resets the record to -1, whichever
        /// one was stored. Brake and steering failures update their cached flag and image without
        /// the live check, and other ids are ignored.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
            {
                bool isBroken = ((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).IsBrokenDown;
                if ((int)((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == (int)VehicleDynamics.Breakdown.Id.BrokenWheel)
                {
                    if (isBroken)
                    {
                        currentVehicleBreakdown = (int)BreakdownType.BrokenWheel;
                    }
                    else
                    {
                        currentVehicleBreakdown = -1;
                    }
                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {
                        SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, isBroken);
                        if (isBroken)
                        {
                            SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                            SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                            SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                        }
                    }
                }
                else if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.Puncture)
                {
                    if (isBroken)
                    {
                        currentVehicleBreakdown = (int)BreakdownType.Puncture;
                    }
                    else
                    {
                        currentVehicleBreakdown = -1;
                    }
                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {
                        SetActive(_descRetarderAbsAsrOthers.Puncture, isBroken);
                        if (isBroken)
                        {
                            SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                            SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                            SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                        }
                    }
                }
                else if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.SuspensionFailure)
                {
                    if (isBroken)
                    {
                        currentVehicleBreakdown = (int)BreakdownType.SuspensionFailure;
                    }
                    else
                    {
                        currentVehicleBreakdown = -1;
                    }
                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {
                        SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, isBroken);
                        if (isBroken)
                        {
                            SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                            SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                            SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                        }
                    }
                }
                else if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.ClutchBroken)
                {
                    if (isBroken)
                    {
                        currentVehicleBreakdown = (int)BreakdownType.ClutchBroken;
                    }
                    else
                    {
                        currentVehicleBreakdown = -1;
                    }
                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {
                        SetActive(_descRetarderAbsAsrOthers.ClutchBroken, isBroken);
                        if (isBroken)
                        {
                            SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                            SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                            SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                        }
                    }
                }
                else if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.BrakeFailure)
                {
                    // The image updates even when the panel is not live, and the flag lets
                    // DisplayIndicators restore it later.
                    serviceBrakeState = isBroken;
                    SetActive(_descRetarderAbsAsrOthers.ServiceBrake, isBroken);
                }
                else if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.SteeringBroken)
                {
                    steeringSystemState = isBroken;
                    SetActive(_descRetarderAbsAsrOthers.SteeringSystemFailure, isBroken);
                }
            }
        }
    }
}
