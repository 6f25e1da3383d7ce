/*
 * Drives a truck-panel HUD from data-bus values. It shows the current vehicle's silhouette, bus
 * doors, ramp, stop brake and fifth-wheel lock. It also renders odometer, autonomy, trip distance,
 * average speed, fuel use and trip time as LED-style digits, enabling at most one object per digit
 * position. Every handler registered in SubscribeToBus is removed in UnsubscribeToBus. Each
 * handler caches its value in a field so that DisplayIndicators and ForceDisplayIndicators can
 * redraw the whole panel at once. Most drawing happens only while the engine runs or the ignition
 * key state is 0; otherwise the objects are hidden. A key state of 0 with the engine off runs
 * ForceDisplayIndicators(true) for two seconds, then redraws from live values.
 */
using Sirenix.OdinInspector;
using TellaDor.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Bus callbacks fill the state fields below, and the redraw methods read them back. The
    /// vehicle-specific overlays (silhouette, doors, ramp, stop brake, fifth wheel) hang off the
    /// group picked in SetVehicleGraphic, so they depend on a VehicleStaticInfo value having
    /// arrived.
    /// </summary>
    public class TPVehicleTypeHandler : TruckPanelHandler
    {
        #region VARIABLES

        // ------------------------------------------------------------------------

        private float _odometer;
        private float _distanceTraveled;
        private float _averageVelocity;
        private float _autonomy;
        private float _fuelConsumption;
        private float _averageFuelConsumption;
        private float _timeTravel;

        /// <summary>
        /// Set from EngineRunning. With _keyState it forms the gate repeated throughout this class,
        /// `_isEngineRunning || (_keyState == 0 &amp;&amp; !_isEngineRunning)`, which is simply
        /// "engine running or key state 0".
        /// </summary>
        private bool _isEngineRunning;

        /// <summary>
        /// Maps a vehicle MenuKey to its dashboard group. InitDict adds only groups whose
        /// vehicleImage is assigned, so a vehicle whose key is missing here shows no silhouette and
        /// does not change the current group.
        /// </summary>
        private Dictionary<string, AbstractHComponentDescriptor.VehicleGroup> vehicleTypes;

        private string _currentVehicle;

        /// <summary>
        /// Group matched by the last vehicle handled in SetVehicleGraphic. Ramp, stop-brake wheel
        /// and door overlays are drawn on it. It keeps its previous value when a vehicle's MenuKey
        /// has no entry in vehicleTypes.
        /// </summary>
        private AbstractHComponentDescriptor.VehicleGroup _currentVechicleGroup;

        /// <summary>
        /// From the vehicle's IsBus(). Buses get door, ramp and stop-brake drawing. Non-buses get
        /// the fifth-wheel lock and the trailer-brake and breakdown-door sprites.
        /// </summary>
        private bool _isBus;
        private bool _lockedFifthWheel;

        /// <summary>
        /// When a flag is false, the readout it gates shows placeholder digits instead of the live
        /// value. _sufficientSpeed gates current fuel consumption; _sufficientMeanSpeed gates
        /// autonomy and average fuel consumption.
        /// </summary>
        private bool _sufficientMeanSpeed;
        private bool _sufficientSpeed;

        /// <summary>
        /// Set only by ForceDisplayIndicators and cleared by DisplayIndicators. While true, the
        /// digit readouts stay drawn, but the silhouette, ramp, stop brake, doors and fifth-wheel
        /// lock are hidden by their handlers.
        /// </summary>
        private bool _isIgnitionKey;

        /// <summary>
        /// Value cast from IgnitionKey. Only 0 and -1 are handled specially. It defaults to 0 until
        /// a value arrives, which keeps the draw gate open.
        /// </summary>
        private int _keyState;

        /// <summary>
        /// Vehicle from vehicledb.GetById(0). It is passed to GetValue as the fallback whenever the
        /// vehicle graphic is redrawn.
        /// </summary>
        private VehicleDatabase.UserVehicleHelper userVehicleStaticInfo;

        /// <summary>
        /// Set both from the GetAtlas return value and in the ready callback. ApplyStatusRamp does
        /// nothing while it is null.
        /// </summary>
        private Atlas atlas;
        /// <summary>
        /// Last ramp state received, kept so that the ramp can be redrawn once the atlas arrives or
        /// during DisplayIndicators.
        /// </summary>
        private int currentRampStatus;

        /// <summary>
        /// Last stop-brake value received, kept for redraws in DisplayIndicators.
        /// </summary>
        private bool isActiveStopBrake;

        /// <summary>
        /// Clamp for the three-digit autonomy readout. A value above it, such as 1250, is drawn as
        /// 999.
        /// </summary>
        const float VISUAL_LIMIT_AUTONOMY = 999f;

        protected HDES_TP_VehicleType _descVehicleType;

        #endregion

        #region INITIALIZATION

        /// <summary>
        /// Requests the dashboard atlas. The ready callback re-applies the cached ramp state,
        /// because any ApplyStatusRamp call made before the atlas was set returned without drawing.
        /// </summary>
        [Inject]
        public void PostInject()
        {
            atlas = _guiService.GetAtlas("HUD_VehicleDashboardAtlas.asset", HandleOnAtlasReady);
        }

        private void HandleOnAtlasReady(object _atlas)
        {
            atlas = (Atlas)_atlas;
            // Redraws the ramp from the cached status now that sprites can be assigned.
            SetStatusRamp(new DataBusObject(DataBusKey.StatusRamp, currentRampStatus));
        }

        /// <summary>
        /// Adds the trailer-brake and breakdown-door sprites to the base sprite table when the
        /// descriptor has them; ApplyOnPanel later toggles them by key. It then builds vehicleTypes
        /// from the descriptor's vehicle groups.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();

            if (ObjectUtil.IsNotNull(_descVehicleType.TrailerBrake))
            {
                AddSprite(DataBusKey.IsTrailerBrake, _descVehicleType.TrailerBrake);
            }

            if (ObjectUtil.IsNotNull(_descVehicleType.OpenningBox))
            {
                AddSprite(DataBusKey.BreakDoor, _descVehicleType.OpenningBox);
            }

            // Created fresh on each call, so Dictionary.Add never sees a key left over from an
            // earlier call. Each key literal below is distinct.
            vehicleTypes = new Dictionary<string, AbstractHComponentDescriptor.VehicleGroup>();

            if (ObjectUtil.IsNotNull(_descVehicleType.RigidTruckBox.vehicleImage))
            {
                vehicleTypes.Add("RIGID_TRUCK", _descVehicleType.RigidTruckBox);
            }

            if (ObjectUtil.IsNotNull(_descVehicleType.SnowplowPlow.vehicleImage))
            {
                vehicleTypes.Add("SNOWPLOW_WEDGE", _descVehicleType.SnowplowPlow);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.SnowplowPusher.vehicleImage))
            {
                vehicleTypes.Add("SNOWPLOW_SHOVEL", _descVehicleType.SnowplowPusher);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.RigidTruckBoxVolvo.vehicleImage))
            {
                vehicleTypes.Add("RIGID_TRUCK_VOLVO_STYLE", _descVehicleType.RigidTruckBoxVolvo);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.ArticulatedTruckBox.vehicleImage))
            {
                vehicleTypes.Add("TRAILER_TRUCK", _descVehicleType.ArticulatedTruckBox);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.ArticulatedTruckBoxScaniaR440.vehicleImage))
            {
                vehicleTypes.Add("TRUCK_R440", _descVehicleType.ArticulatedTruckBoxScaniaR440);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.ArticulatedTruckBoxKenworth.vehicleImage))
            {
                vehicleTypes.Add("TRUCK_T680", _descVehicleType.ArticulatedTruckBoxKenworth);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.RigidTruckPlatform.vehicleImage))
            {
                vehicleTypes.Add("FLATBED_TRUCK", _descVehicleType.RigidTruckPlatform);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.BiarticulatedTruck.vehicleImage))
            {
                vehicleTypes.Add("ROAD_TRAIN", _descVehicleType.BiarticulatedTruck);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.ArticulatedTruckPlatform.vehicleImage))
            {
                vehicleTypes.Add("FLATBED_ARTICULATED_TRUCK", _descVehicleType.ArticulatedTruckPlatform);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.ArticulatedTruckTank.vehicleImage))
            {
                vehicleTypes.Add("TANKER_TRUCK", _descVehicleType.ArticulatedTruckTank);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.MiniBus.vehicleImage))
            {
                vehicleTypes.Add("MINIBUS_VOLARE_W6", _descVehicleType.MiniBus);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.MiniBusVan.vehicleImage))
            {
                vehicleTypes.Add("MICROBUS", _descVehicleType.MiniBusVan);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.RigidUrbanBus.vehicleImage))
            {
                vehicleTypes.Add("URBAN_BUS", _descVehicleType.RigidUrbanBus);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.ArticulatedUrbanBus.vehicleImage))
            {
                vehicleTypes.Add("ARTICULATED_URBAN_BUS", _descVehicleType.ArticulatedUrbanBus);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.BiarticulatedUrbanBus.vehicleImage))
            {
                vehicleTypes.Add("BIARTICULATED_URBAN_BUS", _descVehicleType.BiarticulatedUrbanBus);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.RigidInterurbanBus.vehicleImage))
            {
                vehicleTypes.Add("BUS", _descVehicleType.RigidInterurbanBus);
            }
            if (ObjectUtil.IsNotNull(_descVehicleType.RigidInterurbanBusWithTrailer.vehicleImage))
            {
                vehicleTypes.Add("LONG_DISTANCE_BUS_TRAILER", _descVehicleType.RigidInterurbanBusWithTrailer);
            }
        }

        /// <summary>
        /// The descriptor is fetched before the base initialization, so it is already set for any
        /// override the base runs; InitDict, SubscribeToBus and the redraw methods all dereference
        /// it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descVehicleType = GetComponent<HDES_TP_VehicleType>();
            base.InitializeComponent(screen, descriptor);
        }

        /// <summary>
        /// Every registration here has a twin in UnsubscribeToBus with the same handler and the
        /// same condition. Keep both lists in step, or a handler stays registered after
        /// unsubscription.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.Odometer, SetOdometer);
            databus.SubscribeOnChangeValue(DataBusKey.Autonomy, SetAutonomy);
            databus.SubscribeOnChangeValue(DataBusKey.TimeTravelInSeconds, SetTimeTravel);
            databus.SubscribeOnChangeValue(DataBusKey.DistanceTraveled, SetDistanceTraveled);
            databus.SubscribeOnChangeValue(DataBusKey.AverageVelocity, SetAverageVelocity);
            databus.SubscribeOnChangeValue(DataBusKey.FuelConsumption, SetFuelConsumption);
            databus.SubscribeOnChangeValue(DataBusKey.AverageFuelConsumption, SetAverageFuelConsumption);

            // ApplyOnPanel is attached for these keys only when the descriptor holds the object,
            // matching the conditional AddSprite calls in InitDict.
            if (ObjectUtil.IsNotNull(_descVehicleType.TrailerBrake))
            {
                databus.SubscribeOnChangeValue(DataBusKey.IsTrailerBrake, ApplyOnPanel);
            }

            if (ObjectUtil.IsNotNull(_descVehicleType.OpenningBox))
            {
                databus.SubscribeOnChangeValue(DataBusKey.BreakDoor, ApplyOnPanel);
            }

            databus.SubscribeOnChangeValue(DataBusKey.FifthWheel, DrawLockSubject);

            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);

            // Doors uses the write-value subscription, unlike the change-value subscriptions
            // around it.
            databus.SubscribeOnWriteValue(DataBusKey.Doors, DrawDoorState);

            databus.SubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleGraphic);

            databus.SubscribeOnChangeValue(DataBusKey.SufficientMeanSpeed, IsSufficientMeanSpeed);
            databus.SubscribeOnChangeValue(DataBusKey.SufficientSpeed, IsSufficientSpeed);

            // IgnitionKey drives the key-turn display and the forced blanking.
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);

            databus.SubscribeOnChangeValue(DataBusKey.StatusRamp, SetStatusRamp);
            databus.SubscribeOnChangeValue(DataBusKey.StopBrake, SetStatusStopBrake);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.Odometer, SetOdometer);
            databus.UnsubscribeOnChangeValue(DataBusKey.Autonomy, SetAutonomy);
            databus.UnsubscribeOnChangeValue(DataBusKey.TimeTravelInSeconds, SetTimeTravel);
            databus.UnsubscribeOnChangeValue(DataBusKey.DistanceTraveled, SetDistanceTraveled);
            databus.UnsubscribeOnChangeValue(DataBusKey.AverageVelocity, SetAverageVelocity);
            databus.UnsubscribeOnChangeValue(DataBusKey.FuelConsumption, SetFuelConsumption);
            databus.UnsubscribeOnChangeValue(DataBusKey.AverageFuelConsumption, SetAverageFuelConsumption);

            // Same conditions as in SubscribeToBus, so that only handlers which were actually
            // registered are removed.
            if (ObjectUtil.IsNotNull(_descVehicleType.TrailerBrake))
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.IsTrailerBrake, ApplyOnPanel);
            }

            if (ObjectUtil.IsNotNull(_descVehicleType.OpenningBox))
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.BreakDoor, ApplyOnPanel);
            }

            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);

            databus.UnsubscribeOnChangeValue(DataBusKey.FifthWheel, DrawLockSubject);

            databus.UnsubscribeOnWriteValue(DataBusKey.Doors, DrawDoorState);

            databus.UnsubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleGraphic);

            databus.UnsubscribeOnChangeValue(DataBusKey.SufficientMeanSpeed, IsSufficientMeanSpeed);
            databus.UnsubscribeOnChangeValue(DataBusKey.SufficientSpeed, IsSufficientSpeed);

            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);

            databus.UnsubscribeOnChangeValue(DataBusKey.StatusRamp, SetStatusRamp);
            databus.UnsubscribeOnChangeValue(DataBusKey.StopBrake, SetStatusStopBrake);
        }

        /// <summary>
        /// With the gate open, the update goes to the base handler. For a bus, however,
        /// trailer-brake and breakdown-door updates are dropped, leaving those sprites as they
        /// were. With the gate closed, every sprite registered for the key is hidden.
        /// </summary>
        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (_isEngineRunning || ((_keyState == 0 && !_isEngineRunning)))
            {
                if (!_isBus || (_isBus && !dataBusObject.Id.Equals(DataBusKey.IsTrailerBrake) && !dataBusObject.Id.Equals(DataBusKey.BreakDoor)))
                base.ApplyOnPanel(dataBusObject);
            }
            else
            {
                // Keys with no registered sprites are ignored.
                if (sprites.ContainsKey(dataBusObject.Id))
                {
                    foreach (var item in sprites[dataBusObject.Id])
                    {
                        SetActive(item, false);
                    }
                }
            }
        }

        /// <summary>
        /// IsEngineRunning(false) takes the DisplayIndicators branch unless a key state of -1 has
        /// already arrived. ForceDisplayIndicators(false) then clears the ignition-key flag and
        /// hides every vehicle silhouette.
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();

            userVehicleStaticInfo = vehicledb.GetById(0);
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            // Unboxing with (int) needs IgnitionKey values to be boxed ints; any other type throws
            // InvalidCastException.
            _keyState = (int)dataBusObject.Value;

            // Key at 0 with the engine off starts the two-second key-turn display. A key of -1
            // blanks the panel. Any other value only updates _keyState, which closes the draw gate
            // for handlers that run later.
            if ((_keyState == 0 && !_isEngineRunning))
            {
                coroutineService.StartCoroutine(this, InitialAnimation(2));
            }
            else if (_keyState == -1)
            {
                ForceDisplayIndicators(false);
            }
        }

        /// <summary>
        /// Switches to the ignition display, waits through the coroutine service, then redraws from
        /// live values. DisplayIndicators runs at the end even if the key or engine state changed
        /// during the wait.
        /// </summary>
        private IEnumerator<float> InitialAnimation(float seconds)
        {
            ForceDisplayIndicators(true);

            yield return CoroutineUtils.WaitForSeconds(seconds);

            DisplayIndicators(false);
        }

        /// <summary>
        /// The (bool) cast needs a boxed bool. Engine off with the key at -1 blanks everything. Any
        /// other combination redraws from live values, which also ends an ignition display early by
        /// clearing _isIgnitionKey.
        /// </summary>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            if ((_keyState == -1 && !_isEngineRunning))
            {
                ForceDisplayIndicators(false);
            }
            else
            {
                DisplayIndicators(false);
            }
        }

        /// <summary>
        /// Redraws every readout and overlay. It clears _isIgnitionKey first, so the gates inside
        /// the Set* methods see normal mode. The state argument serves only as the fallback for
        /// trailer brake, breakdown door and fifth wheel.
        /// </summary>
        private void DisplayIndicators(bool state)
        {
            _isIgnitionKey = false;

            // Runs first so that _isBus and the current group are set before the ramp, stop brake
            // and doors are drawn.
            SetVehicleGraphic(new DataBusObject(DataBusKey.VehicleStaticInfo, GetValue<VehicleDatabase.UserVehicleHelper>(DataBusKey.VehicleStaticInfo, userVehicleStaticInfo)));
            SetStatusRamp(new DataBusObject(DataBusKey.StatusRamp, currentRampStatus));
            SetStatusStopBrake(new DataBusObject(DataBusKey.StopBrake, isActiveStopBrake));

            // Each cached field is zeroed before being handed to GetValue, so the fallback is 0
            // rather than the previous reading.
            _odometer = 0;
            SetOdometer(new DataBusObject(DataBusKey.Odometer, GetValue<float>(DataBusKey.Odometer, _odometer)));

            _autonomy = 0;
            SetAutonomy(new DataBusObject(DataBusKey.Autonomy, GetValue<float>(DataBusKey.Autonomy, _autonomy)));

            SetDistanceTraveled(new DataBusObject(DataBusKey.DistanceTraveled, GetValue<float>(DataBusKey.DistanceTraveled, 0)));

            _averageVelocity = 0;
            SetAverageVelocity(new DataBusObject(DataBusKey.AverageVelocity, GetValue<float>(DataBusKey.AverageVelocity, _averageVelocity)));

            _fuelConsumption = 0;
            SetFuelConsumption(new DataBusObject(DataBusKey.FuelConsumption, GetValue<float>(DataBusKey.FuelConsumption, _fuelConsumption)));

            _averageFuelConsumption = 0;
            SetAverageFuelConsumption(new DataBusObject(DataBusKey.AverageFuelConsumption, GetValue<float>(DataBusKey.AverageFuelConsumption, _averageFuelConsumption)));

            _timeTravel = 0;
            SetTimeTravel(new DataBusObject(DataBusKey.TimeTravelInSeconds, GetValue<float>(DataBusKey.TimeTravelInSeconds, _timeTravel)));

            // These two objects are set directly, bypassing ApplyOnPanel's gate. For a bus, the
            // breakdown door uses false as its fallback instead of state.
            if(ObjectUtil.IsNotNull(_descVehicleType.TrailerBrake))
            {
                SetActive(_descVehicleType.TrailerBrake, GetValue<bool>(DataBusKey.IsTrailerBrake, state));
            }

            if (ObjectUtil.IsNotNull(_descVehicleType.OpenningBox))
            {
                SetActive(_descVehicleType.OpenningBox, (!_isBus) ? GetValue<bool>(DataBusKey.BreakDoor, state) : GetValue<bool>(DataBusKey.BreakDoor, false));
            }

            DrawLockSubject(new DataBusObject(DataBusKey.FifthWheel, GetValue<bool>(DataBusKey.FifthWheel, state)));
            // An empty array fallback makes ApplyEventOpenDoors hide every door overlay of the
            // current group.
            DrawDoorState(new DataBusObject(DataBusKey.Doors, GetValue<bool[]>(DataBusKey.Doors, new bool[0])));
        }

        /// <summary>
        /// Sets the ignition-key flag to state and redraws the digit readouts, which the flag keeps
        /// inside their gate. Unlike DisplayIndicators, it does not redraw the ramp or stop brake.
        /// It ends with every vehicle silhouette hidden.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            _isIgnitionKey = state;

            SetVehicleGraphic(new DataBusObject(DataBusKey.VehicleStaticInfo, GetValue<VehicleDatabase.UserVehicleHelper>(DataBusKey.VehicleStaticInfo, userVehicleStaticInfo)));

            _odometer = 0;
            SetOdometer(new DataBusObject(DataBusKey.Odometer, GetValue<float>(DataBusKey.Odometer, _odometer)));

            _autonomy = 0;
            SetAutonomy(new DataBusObject(DataBusKey.Autonomy, GetValue<float>(DataBusKey.Autonomy, _autonomy)));

            SetDistanceTraveled(new DataBusObject(DataBusKey.DistanceTraveled, GetValue<float>(DataBusKey.DistanceTraveled, 0)));

            _averageVelocity = 0;
            SetAverageVelocity(new DataBusObject(DataBusKey.AverageVelocity, GetValue<float>(DataBusKey.AverageVelocity, _averageVelocity)));

            _fuelConsumption = 0;
            SetFuelConsumption(new DataBusObject(DataBusKey.FuelConsumption, GetValue<float>(DataBusKey.FuelConsumption, _fuelConsumption)));

            _averageFuelConsumption = 0;
            SetAverageFuelConsumption(new DataBusObject(DataBusKey.AverageFuelConsumption, GetValue<float>(DataBusKey.AverageFuelConsumption, _averageFuelConsumption)));

            _timeTravel = 0;
            SetTimeTravel(new DataBusObject(DataBusKey.TimeTravelInSeconds, GetValue<float>(DataBusKey.TimeTravelInSeconds, _timeTravel)));

            if (ObjectUtil.IsNotNull(_descVehicleType.TrailerBrake))
            {
                // Same fallback rule as in DisplayIndicators, but here state can be true, so with
                // no bus value the trailer-brake object is shown.
                SetActive(_descVehicleType.TrailerBrake, GetValue<bool>(DataBusKey.IsTrailerBrake, state));
            }

            if (ObjectUtil.IsNotNull(_descVehicleType.OpenningBox))
            {
                SetActive(_descVehicleType.OpenningBox, (!_isBus) ? GetValue<bool>(DataBusKey.BreakDoor, state) : GetValue<bool>(DataBusKey.BreakDoor, false));
            }

            // Hides every silhouette after SetVehicleGraphic, so none stays visible whatever that
            // call decided, even with state false and the engine running.
            foreach (var item in vehicleTypes.Values)
            {
                item.vehicleImage.gameObject.SetActive(false);
            }

            DrawLockSubject(new DataBusObject(DataBusKey.FifthWheel, GetValue<bool>(DataBusKey.FifthWheel, state)));

            // Needs both bus door objects. The two-entry array is passed straight to
            // ApplyEventOpenDoors, so for a bus the front door and the group's first two door
            // overlays follow state, skipping DrawDoorState's gate.
            if (ObjectUtil.IsNotNull(_descVehicleType.BusFrontDoor) && ObjectUtil.IsNotNull(_descVehicleType.BusBackDoor))
            {
                ApplyEventOpenDoors(new bool[] { state, state });
            }
        }

        /// <summary>
        /// Fifth-wheel lock icon, drawn only for a non-bus outside the ignition display with the
        /// gate open. Locked shows LockedSubject and hides UnlockedSubject; unlocked does the
        /// reverse. Every other case hides both and leaves _lockedFifthWheel unchanged. The (bool)
        /// cast needs a boxed bool.
        /// </summary>
        private void DrawLockSubject(DataBusObject dataBusObject)
        {
            if (_isEngineRunning || ((_keyState == 0 && !_isEngineRunning)))
            {
                if (!_isBus && !_isIgnitionKey)
                {
                    _lockedFifthWheel = (bool)dataBusObject.Value;
                    
                    if (_lockedFifthWheel)
                    {
                        if(ObjectUtil.IsNotNull(_descVehicleType.LockedSubject))
                        {
                            SetActive(_descVehicleType.LockedSubject, true);
                        }

                        if (ObjectUtil.IsNotNull(_descVehicleType.UnlockedSubject))
                        {
                            SetActive(_descVehicleType.UnlockedSubject, false);
                        }
                    }
                    else
                    {
                        if (ObjectUtil.IsNotNull(_descVehicleType.LockedSubject))
                        {
                            SetActive(_descVehicleType.LockedSubject, false);
                        }

                        if (ObjectUtil.IsNotNull(_descVehicleType.UnlockedSubject))
                        {
                            SetActive(_descVehicleType.UnlockedSubject, true);
                        }
                    }
                    return;
                }
            }

            if (ObjectUtil.IsNotNull(_descVehicleType.LockedSubject))
            {
                SetActive(_descVehicleType.LockedSubject, false);
            }

            if (ObjectUtil.IsNotNull(_descVehicleType.UnlockedSubject))
            {
                SetActive(_descVehicleType.UnlockedSubject, false);
            }
        }

        #region SPEED OBSERVER

        /// <summary>
        /// Non-bool values are ignored. The current fuel readout is redrawn at once, because its
        /// choice between live value and placeholder depends on this flag.
        /// </summary>
        private void IsSufficientSpeed(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is bool)
            {
                _sufficientSpeed = (bool)dataBusObject.Value;
                SetFuelConsumption(new DataBusObject(DataBusKey.FuelConsumption, GetValue<float>(DataBusKey.FuelConsumption, _fuelConsumption)));
            }
        }

        /// <summary>
        /// Only stores the flag. Autonomy and average fuel consumption pick it up on their next
        /// value or the next full redraw.
        /// </summary>
        private void IsSufficientMeanSpeed(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is bool)
            {
                _sufficientMeanSpeed = (bool)dataBusObject.Value;
            }
        }

        #endregion

        /// <summary>
        /// The value is stored even when it is not drawn, so a later redraw can use it. The wheel
        /// shows the value only for a bus with the gate open outside the ignition display;
        /// otherwise it is hidden.
        /// </summary>
        private void SetStatusStopBrake (DataBusObject dataBusObject)
        {
            isActiveStopBrake = (bool)dataBusObject.Value;

            if (_isEngineRunning || ((_keyState == 0 && !_isEngineRunning)))
            {
                if (_isBus && !_isIgnitionKey)
                {
                    ApplyStatusStopBrake(isActiveStopBrake);
                }
                else
                {
                    ApplyStatusStopBrake(false);
                }
            } else
            {
                ApplyStatusStopBrake(false);
            }
        }

        /// <summary>
        /// Toggles the current group's FrontWheel object and skips groups that have none.
        /// </summary>
        private void ApplyStatusStopBrake(bool status)
        {
            if (ObjectUtil.IsNotNull(_currentVechicleGroup.FrontWheel))
            {
                SetActive(_currentVechicleGroup.FrontWheel, status);
            }
        }

        /// <summary>
        /// Stores the status, then draws it only for a bus with the gate open outside the ignition
        /// display. Every other case passes -1, which ApplyStatusRamp treats as hidden.
        /// </summary>
        private void SetStatusRamp(DataBusObject dataBusObject)
        {
            // The (int) cast needs a boxed int.
            currentRampStatus = (int)dataBusObject.Value;

            if (_isEngineRunning || ((_keyState == 0 && !_isEngineRunning)))
            {
                if (_isBus && !_isIgnitionKey)
                {
                    ApplyStatusRamp(currentRampStatus);
                }
                else
                {
                    ApplyStatusRamp(-1);
                }
            }
            else
            {
                ApplyStatusRamp(-1);
            }
        }

        /// <summary>
        /// States 1, 2 and 3 assign a sprite by name and show the ramp. State 4 leaves sprite and
        /// visibility untouched. Any other value, including the -1 from SetStatusRamp, hides the
        /// ramp. Nothing happens without a ramp object or before the atlas is set.
        /// </summary>
        private void ApplyStatusRamp(int status)
        {
            if (ObjectUtil.IsNull(_currentVechicleGroup.Ramp) || ObjectUtil.IsNull(atlas))
            {
                return;
            }

            switch (status)
            {
                case 1: // going down
                    atlas.AssignSprite(_currentVechicleGroup.Ramp, "TP_RampGoingDown");
                    SetActive(_currentVechicleGroup.Ramp, true);
                    break;
                case 2: // unfolded
                    atlas.AssignSprite(_currentVechicleGroup.Ramp, "TP_RampUnfolded");
                    SetActive(_currentVechicleGroup.Ramp, true);
                    break;
                case 3: // going up
                    atlas.AssignSprite(_currentVechicleGroup.Ramp, "TP_RampGoingUp");
                    SetActive(_currentVechicleGroup.Ramp, true);
                    break;
                // Leaves the ramp exactly as it is currently drawn.
                case 4:
                    break;
                default:
                    SetActive(_currentVechicleGroup.Ramp, false);
                    break;
            }
        }

        /// <summary>
        /// Acts only when both bus door objects exist; the value must be a bool[]. The real array
        /// is forwarded only for a bus with the gate open outside the ignition display; otherwise
        /// an empty array hides all overlays.
        /// </summary>
        private void DrawDoorState(DataBusObject dataBusObject)
        {
            if (ObjectUtil.IsNotNull(_descVehicleType.BusFrontDoor) && ObjectUtil.IsNotNull(_descVehicleType.BusBackDoor))
            {
                if (_isEngineRunning || ((_keyState == 0 && !_isEngineRunning)))
                {
                    if (_isBus && !_isIgnitionKey)
                    {
                        ApplyEventOpenDoors((bool[])dataBusObject.Value);
                    } else
                    {
                        ApplyEventOpenDoors(new bool[0]);
                    }
                } else
                {
                    ApplyEventOpenDoors(new bool[0]);
                }
            }
        }

        /// <summary>
        /// For a bus, entry i drives the group's door overlay i. Entry 0 also drives the front-door
        /// object, and any true entry after 0 shows the back-door object. Example: {true, false,
        /// true} with three overlays shows overlays 0 and 2 and both door objects. A non-bus hides
        /// both door objects.
        /// </summary>
        private void ApplyEventOpenDoors(bool[] state)
        {
            if (_isBus)
            {
                if (state.Length > 0)
                {
                    SetActive(_descVehicleType.BusFrontDoor, state[0]);
                } else
                {
                    SetActive(_descVehicleType.BusFrontDoor, false);
                }

                var hasOpenedBackDoor = false;

                // Overlays beyond the array's length are hidden. Entries beyond the overlay count
                // are ignored, including for the back-door check.
                for (int i = 0; i < _currentVechicleGroup.vehicleDoors.Length; i++)
                { 
                    if(i >= state.Length)
                    {
                        SetActive(_currentVechicleGroup.vehicleDoors[i], false);
                    } else
                    {
                        SetActive(_currentVechicleGroup.vehicleDoors[i], state[i]);
                        if (i > 0 && state[i])
                        {
                            hasOpenedBackDoor = true;
                        }
                    }
                }

                SetActive(_descVehicleType.BusBackDoor, hasOpenedBackDoor);

            }
            else
            {
                SetActive(_descVehicleType.BusFrontDoor, false);
                SetActive(_descVehicleType.BusBackDoor, false);
            }

        }

        /// <summary>
        /// Runs only for a UserVehicleHelper value. It records bus type and MenuKey, and shows that
        /// vehicle's silhouette while hiding every other one. If the MenuKey has no entry, all
        /// silhouettes are hidden and the current group stays unchanged.
        /// </summary>
        private void SetVehicleGraphic(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is VehicleDatabase.UserVehicleHelper)
            {
                VehicleDatabase.UserVehicleHelper vehicle = dataBusObject.Value as VehicleDatabase.UserVehicleHelper;
                _isBus = vehicle.IsBus();
                _currentVehicle = vehicle.MenuKey;

                foreach (var item in vehicleTypes.Keys)
                {
                    if (_currentVehicle == item)
                    {
                        _currentVechicleGroup = vehicleTypes[_currentVehicle];
                        // Stricter than the gate used elsewhere: the engine must actually run, so
                        // a key state of 0 alone keeps the silhouette hidden.
                        if (_isEngineRunning && !_isIgnitionKey)
                        {
                            vehicleTypes[_currentVehicle].vehicleImage.gameObject.SetActive(true);
                            // Redraws the doors, since the overlays belong to the group just
                            // selected.
                            DrawDoorState(new DataBusObject(DataBusKey.Doors, GetValue<bool[]>(DataBusKey.Doors, new bool[0])));
                        } else
                        {
                            vehicleTypes[_currentVehicle].vehicleImage.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        vehicleTypes[item].vehicleImage.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// With sufficient mean speed, shows the value clamped to 999. Otherwise, while the readout
        /// gate is open, shows 0 in each digit with the unit lit. Otherwise the readout is blanked.
        /// This readout gate also accepts the ignition display.
        /// </summary>
        private void SetAutonomy(DataBusObject data)
        {
            // The (float) cast needs a boxed float.
            _autonomy = data.Id.Equals(DataBusKey.Autonomy) ? (float)data.Value : _autonomy;
            if (_sufficientMeanSpeed)
            {
                if (_autonomy > VISUAL_LIMIT_AUTONOMY)
                {
                    SetKilometer(_descVehicleType.Autonomy, VISUAL_LIMIT_AUTONOMY);
                }
                else
                {
                    SetKilometer(_descVehicleType.Autonomy, _autonomy);
                }
            }
            else if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {
                float _defaultValue = 0;

                // Unit
                if (_descVehicleType.Autonomy.KilometerUnit != null)
                {
                    SetActive(_descVehicleType.Autonomy.KilometerUnit, true);
                }

                for (int i = 0; i < _descVehicleType.Autonomy.NumbersHundred.Length; i++)
                {
                    SetActive(_descVehicleType.Autonomy.NumbersHundred[i], (i == _defaultValue));
                }

                for (int i = 0; i < _descVehicleType.Autonomy.NumbersTen.Length; i++)
                {
                    SetActive(_descVehicleType.Autonomy.NumbersTen[i], (i == _defaultValue));
                }

                for (int i = 0; i < _descVehicleType.Autonomy.NumbersUnit.Length; i++)
                {
                    SetActive(_descVehicleType.Autonomy.NumbersUnit[i], (i == _defaultValue));
                }
            }
            else
            {
                ShutOffKilometer(_descVehicleType.Autonomy);
            }
        }

        private void SetDistanceTraveled(DataBusObject data)
        {
            // Not clamped: SetKilometer shows only the last three digits, so 1234 reads 234.
            _distanceTraveled = data.Id.Equals(DataBusKey.DistanceTraveled) ? (float)data.Value : _distanceTraveled;
            SetKilometer(_descVehicleType.DistanceTraveled, _distanceTraveled);
        }

        private void SetOdometer(DataBusObject data)
        {
            // Uses the seven-digit readout.
            _odometer = data.Id.Equals(DataBusKey.Odometer) ? (float)data.Value : _odometer;
            SetExtendedKilometer(_descVehicleType.Odometer, _odometer);
        }

        private void SetAverageVelocity(DataBusObject data)
        {
            _averageVelocity = data.Id.Equals(DataBusKey.AverageVelocity) ? (float)data.Value : _averageVelocity;
            SetKilometer(_descVehicleType.AverageDistance, _averageVelocity);
        }

        /// <summary>
        /// The live value is drawn only with sufficient speed. Otherwise, while the readout gate is
        /// open, a placeholder is drawn; outside that gate the readout is blanked.
        /// </summary>
        private void SetFuelConsumption(DataBusObject data)
        {
            _fuelConsumption = data.Id.Equals(DataBusKey.FuelConsumption) ? (float)data.Value : _fuelConsumption;

            if (_sufficientSpeed)
            {
                SetFuelConsumption(_descVehicleType.CurrentFuelConsumption, _fuelConsumption);
            }
            else if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {
                // Only index 10 is lit in each digit array, so arrays with ten or fewer elements
                // show nothing. The decimal point is hidden.
                float _defaultValue = 10;

                // Decimal point
                if (ObjectUtil.IsNotNull(_descVehicleType.CurrentFuelConsumption.DecimalPoint))
                {
                    SetActive(_descVehicleType.CurrentFuelConsumption.DecimalPoint, false);
                }

                // Unit
                for (int i = 0; i < _descVehicleType.CurrentFuelConsumption.NumbersUnit.Length; i++)
                {
                    SetActive(_descVehicleType.CurrentFuelConsumption.NumbersUnit[i], (i == _defaultValue));
                }

                // Ten
                for (int i = 0; i < _descVehicleType.CurrentFuelConsumption.NumbersTen.Length; i++)
                {
                    SetActive(_descVehicleType.CurrentFuelConsumption.NumbersTen[i], (i == _defaultValue));
                }

                // Hundred
                for (int i = 0; i < _descVehicleType.CurrentFuelConsumption.NumbersHundred.Length; i++)
                {
                    SetActive(_descVehicleType.CurrentFuelConsumption.NumbersHundred[i], (i == _defaultValue));
                }

                // Decimal
                for (int i = 0; i < _descVehicleType.CurrentFuelConsumption.NumbersDecimal.Length; i++)
                {
                    SetActive(_descVehicleType.CurrentFuelConsumption.NumbersDecimal[i], (i == _defaultValue));
                }
            }
            else
            {
                ShutOffLitresKilometer(_descVehicleType.CurrentFuelConsumption);
            }
        }

        /// <summary>
        /// The live value is drawn only with sufficient mean speed. The placeholder lights index 0
        /// in every digit array and shows the decimal point.
        /// </summary>
        private void SetAverageFuelConsumption(DataBusObject data)
        {
            _averageFuelConsumption = data.Id.Equals(DataBusKey.AverageFuelConsumption) ? (float)data.Value : _averageFuelConsumption;

            if (_sufficientMeanSpeed)
            {
                SetFuelConsumption(_descVehicleType.AverageFuelConsumption, _averageFuelConsumption);
            }
            else if(_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {
                float _defaultValue = 0;

                if (ObjectUtil.IsNotNull(_descVehicleType.AverageFuelConsumption.DecimalPoint))
                {
                    SetActive(_descVehicleType.AverageFuelConsumption.DecimalPoint, true);
                }

                // Unit
                for (int i = 0; i < _descVehicleType.AverageFuelConsumption.NumbersUnit.Length; i++)
                {
                    SetActive(_descVehicleType.AverageFuelConsumption.NumbersUnit[i], (i == _defaultValue));
                }

                // Ten
                for (int i = 0; i < _descVehicleType.AverageFuelConsumption.NumbersTen.Length; i++)
                {
                    SetActive(_descVehicleType.AverageFuelConsumption.NumbersTen[i], (i == _defaultValue));
                }

                // Hundred
                for (int i = 0; i < _descVehicleType.AverageFuelConsumption.NumbersHundred.Length; i++)
                {
                    SetActive(_descVehicleType.AverageFuelConsumption.NumbersHundred[i], (i == _defaultValue));
                }

                // Decimal
                for (int i = 0; i < _descVehicleType.AverageFuelConsumption.NumbersDecimal.Length; i++)
                {
                    SetActive(_descVehicleType.AverageFuelConsumption.NumbersDecimal[i], (i == _defaultValue));
                }

            }
            else
            {
                ShutOffLitresKilometer(_descVehicleType.AverageFuelConsumption);
            }
        }

        /// <summary>
        /// Splits the integer part into three digits and lights, in each array, the element whose
        /// index equals the digit. For 347.8: unit 7, tens 34, ten 4, hundred 3. Negative values
        /// use their absolute value. The unit object shows only for values above 0.
        /// </summary>
        private void SetKilometer(AbstractHComponentDescriptor.LedKilometer ledKilometer, float kilometer)
        {
            if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {
                int unit = System.Math.Abs((int)kilometer) % 10;
                int tens = System.Math.Abs((int)kilometer) / 10;
                int ten = System.Math.Abs(tens) % 10;
                // Taking % 10 keeps only the last three digits, so 1234 gives hundred 2, ten 3,
                // unit 4.
                int hundred = System.Math.Abs(System.Math.Abs(tens) / 10) % 10;

                // Unit
                if (ledKilometer.KilometerUnit != null)
                {
                    SetActive(ledKilometer.KilometerUnit, (kilometer > 0));
                }

                for (int i = 0; i < ledKilometer.NumbersHundred.Length; i++)
                {
                    SetActive(ledKilometer.NumbersHundred[i], (i == hundred));
                }

                for (int i = 0; i < ledKilometer.NumbersTen.Length; i++)
                {
                    SetActive(ledKilometer.NumbersTen[i], (i == ten));
                }

                for (int i = 0; i < ledKilometer.NumbersUnit.Length; i++)
                {
                    SetActive(ledKilometer.NumbersUnit[i], (i == unit));
                }
            }
            else
            {
                ShutOffKilometer(ledKilometer);
            }
        }

        /// <summary>
        /// Same digit split over seven positions. For 1234567: unit 7, ten 6, hundred 5,
        /// thousandUnit 4, thousandTen 3, thousandHundred 2, million 1.
        /// </summary>
        private void SetExtendedKilometer(AbstractHComponentDescriptor.LedExtendedKilometer ledKilometer, float kilometer)
        {
            if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {
                int unit = System.Math.Abs((int)kilometer) % 10;
                int tens = System.Math.Abs((int)kilometer) / 10;
                int ten = System.Math.Abs(tens) % 10;
                int hundreds = System.Math.Abs(tens) / 10;
                int hundred = System.Math.Abs(hundreds) % 10;
                int thousands = System.Math.Abs(hundreds) / 10;
                int thousandUnit = System.Math.Abs(thousands) % 10;
                int tenThousands = System.Math.Abs(thousands) / 10;
                int thousandTen = System.Math.Abs(tenThousands) % 10;
                int hundredThousands = System.Math.Abs(tenThousands) / 10;
                int thousandHundred = System.Math.Abs(hundredThousands) % 10;
                // Taking % 10 wraps the million digit for values of ten million or more.
                int million = System.Math.Abs(System.Math.Abs(hundredThousands) / 10) % 10;

                for (int i = 0; i < ledKilometer.NumbersUnit.Length; i++)
                {
                    SetActive(ledKilometer.NumbersUnit[i], (i == unit));
                }

                for (int i = 0; i < ledKilometer.NumbersTen.Length; i++)
                {
                    SetActive(ledKilometer.NumbersTen[i], (i == ten));
                }

                for (int i = 0; i < ledKilometer.NumbersHundred.Length; i++)
                {
                    SetActive(ledKilometer.NumbersHundred[i], (i == hundred));
                }

                for (int i = 0; i < ledKilometer.NumbersUnitThousand.Length; i++)
                {
                    SetActive(ledKilometer.NumbersUnitThousand[i], (i == thousandUnit));
                }

                for (int i = 0; i < ledKilometer.NumbersTenThousand.Length; i++)
                {
                    SetActive(ledKilometer.NumbersTenThousand[i], (i == thousandTen));
                }

                for (int i = 0; i < ledKilometer.NumbersHundredThousand.Length; i++)
                {
                    SetActive(ledKilometer.NumbersHundredThousand[i], (i == thousandHundred));
                }

                for (int i = 0; i < ledKilometer.NumbersMillion.Length; i++)
                {
                    SetActive(ledKilometer.NumbersMillion[i], (i == million));
                }

            }
            else
            {
                ShutOffExtendedKilometer(ledKilometer);
            }
        }

        /// <summary>
        /// Hides the unit object and every digit of a three-digit readout.
        /// </summary>
        private void ShutOffKilometer(AbstractHComponentDescriptor.LedKilometer ledKilometer)
        {
            if (ledKilometer.KilometerUnit != null)
            {
                SetActive(ledKilometer.KilometerUnit, false);
            }
            foreach (var item in ledKilometer.NumbersHundred)
            {
                SetActive(item, false);
            }
            foreach (var item in ledKilometer.NumbersTen)
            {
                SetActive(item, false);
            }
            foreach (var item in ledKilometer.NumbersUnit)
            {
                SetActive(item, false);
            }
        }

        /// <summary>
        /// Hides all seven digit arrays of the extended readout.
        /// </summary>
        private void ShutOffExtendedKilometer(AbstractHComponentDescriptor.LedExtendedKilometer ledKilometer)
        {
            foreach (var item in ledKilometer.NumbersHundred)
            {
                SetActive(item, false);
            }
            foreach (var item in ledKilometer.NumbersTen)
            {
                SetActive(item, false);
            }
            foreach (var item in ledKilometer.NumbersUnit)
            {
                SetActive(item, false);
            }
            foreach (var item in ledKilometer.NumbersHundredThousand)
            {
                SetActive(item, false);
            }
            foreach (var item in ledKilometer.NumbersTenThousand)
            {
                SetActive(item, false);
            }
            foreach (var item in ledKilometer.NumbersUnitThousand)
            {
                SetActive(item, false);
            }
            foreach (var item in ledKilometer.NumbersMillion)
            {
                SetActive(item, false);
            }
        }

        /// <summary>
        /// Splits the value into hundred, ten, unit and one decimal digit. For 12.5: unit 2, tens
        /// 1, ten 1, hundred 0, decimal 5. The decimal point shows only for values above 0.
        /// </summary>
        private void SetFuelConsumption(AbstractHComponentDescriptor.LedLitres ledLitres, float fuelConsumption)
        {
            if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {

                int unit = (int)(System.Math.Abs(fuelConsumption) % 10);
                int tens = (int)(System.Math.Abs(fuelConsumption) / 10);
                int ten = System.Math.Abs(tens) % 10;
                int hundred = System.Math.Abs(tens) / 10;
                // Truncates toward zero, so whole values give decimal digit 0.
                int decimalPoint = (int)((fuelConsumption - (int)fuelConsumption) * 10);

                if (ObjectUtil.IsNotNull(ledLitres.DecimalPoint))
                {
                    SetActive(ledLitres.DecimalPoint, (fuelConsumption > 0));
                }

                for (int i = 0; i < ledLitres.NumbersUnit.Length; i++)
                {
                    SetActive(ledLitres.NumbersUnit[i], (i == unit));
                }

                for (int i = 0; i < ledLitres.NumbersTen.Length; i++)
                {
                    SetActive(ledLitres.NumbersTen[i], (i == ten));
                }

                for (int i = 0; i < ledLitres.NumbersHundred.Length; i++)
                {
                    SetActive(ledLitres.NumbersHundred[i], (i == hundred));
                }

                for (int i = 0; i < ledLitres.NumbersDecimal.Length; i++)
                {
                    SetActive(ledLitres.NumbersDecimal[i], (i == decimalPoint));
                }

            }
            else
            {
                ShutOffLitresKilometer(ledLitres);
            }
        }

        private void ShutOffLitres(AbstractHComponentDescriptor.LedLitres ledLitres)
        {
            if (ObjectUtil.IsNotNull(ledLitres.DecimalPoint))
            {
                SetActive(ledLitres.DecimalPoint, false);
            }
            foreach (var item in ledLitres.NumbersUnit)
            {
                SetActive(item, false);
            }
            foreach (var item in ledLitres.NumbersDecimal)
            {
                SetActive(item, false);
            }
        }

        /// <summary>
        /// Hides the decimal point and all four digit arrays of a fuel readout.
        /// </summary>
        private void ShutOffLitresKilometer(AbstractHComponentDescriptor.LedLitres ledLitres)
        {
            if (ObjectUtil.IsNotNull(ledLitres.DecimalPoint))
            {
                SetActive(ledLitres.DecimalPoint, false);
            }
            foreach (var item in ledLitres.NumbersUnit)
            {
                SetActive(item, false);
            }
            foreach (var item in ledLitres.NumbersTen)
            {
                SetActive(item, false);
            }
            foreach (var item in ledLitres.NumbersHundred)
            {
                SetActive(item, false);
            }
            foreach (var item in ledLitres.NumbersDecimal)
            {
                SetActive(item, false);
            }
        }

        private void SetTimeTravel(DataBusObject data)
        {
            // The (float) cast needs a boxed float.
            _timeTravel = data.Id.Equals(DataBusKey.TimeTravelInSeconds) ? (float)data.Value : _timeTravel;
            SetTimeTravel(_timeTravel);
        }

        /// <summary>
        /// Inside the readout gate, TimeUtils returns one digit string per position. In each digit
        /// array, the element whose index text equals that string is lit, and the colon is shown.
        /// Outside the gate, the colon and all digits are hidden. Null checks on each array and
        /// element let the descriptor leave positions unset.
        /// </summary>
        private void SetTimeTravel(float timeInSeconds)
        {
            string spriteHourFirstHalf;
            string spriteHourSecondHalf;
            string spriteMinute;
            string _format = string.Empty;

            if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {
                TimeUtils.GetSpritesNameForTimeAsHHMM(timeInSeconds, out spriteHourFirstHalf, out spriteHourSecondHalf,
                                                                     out spriteMinute, out _format, "");
                if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.HourMinutePoints))
                {
                    SetActive(_descVehicleType.TimeTravel.HourMinutePoints, true);
                }

                if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersUnitMinute))
                {
                    for (int i = 0; i < _descVehicleType.TimeTravel.NumbersUnitMinute.Length; i++)
                    {
                        if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersUnitMinute[i]))
                        {
                            SetActive(_descVehicleType.TimeTravel.NumbersUnitMinute[i], (i.ToString() == _format));
                        }
                    }
                }

                if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersTenMinute))
                {
                    for (int i = 0; i < _descVehicleType.TimeTravel.NumbersTenMinute.Length; i++)
                    {
                        if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersTenMinute[i]))
                        {
                            SetActive(_descVehicleType.TimeTravel.NumbersTenMinute[i], (i.ToString() == spriteMinute));
                        }
                    }
                }

                if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersUnitHour))
                {
                    for (int i = 0; i < _descVehicleType.TimeTravel.NumbersUnitHour.Length; i++)
                    {
                        if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersUnitHour[i]))
                        {
                            SetActive(_descVehicleType.TimeTravel.NumbersUnitHour[i], (i.ToString() == spriteHourSecondHalf));
                        }
                    }
                }

                if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersTenHour))
                {
                    for (int i = 0; i < _descVehicleType.TimeTravel.NumbersTenHour.Length; i++)
                    {
                        if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersTenHour[i]))
                        {
                            SetActive(_descVehicleType.TimeTravel.NumbersTenHour[i], (i.ToString() == spriteHourFirstHalf));
                        }
                    }
                }
            }
            else
            {
                if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.HourMinutePoints))
                {
                    SetActive(_descVehicleType.TimeTravel.HourMinutePoints, false);
                }

                if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersUnitMinute))
                {
                    foreach (var item in _descVehicleType.TimeTravel.NumbersUnitMinute)
                    {
                        if (ObjectUtil.IsNotNull(item))
                        {
                            SetActive(item, false);
                        }
                    }
                }

                if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersTenMinute))
                {
                    foreach (var item in _descVehicleType.TimeTravel.NumbersTenMinute)
                    {
                        if (ObjectUtil.IsNotNull(item))
                        {
                            SetActive(item, false);
                        }
                    }
                }

                if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersUnitHour))
                {
                    foreach (var item in _descVehicleType.TimeTravel.NumbersUnitHour)
                    {
                        if (ObjectUtil.IsNotNull(item))
                        {
                            SetActive(item, false);
                        }
                    }
                }

                if (ObjectUtil.IsNotNull(_descVehicleType.TimeTravel.NumbersTenHour))
                {
                    foreach (var item in _descVehicleType.TimeTravel.NumbersTenHour)
                    {
                        if (ObjectUtil.IsNotNull(item))
                        {
                            SetActive(item, false);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
