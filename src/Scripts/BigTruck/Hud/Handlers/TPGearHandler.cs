/*
 * Drives the gearbox lamps of the truck panel from data-bus values: the Automatic, Manual and
 * Secuencial mode labels, a BigGear and a LittleGear digit group, and short and long arrows beside
 * the digits. Each bus callback stores its value in a field. All of them except SetTransmision,
 * SetPreselectedGear and SetVehicleType then call the parameterless SetGear, which rebuilds the
 * whole display from those fields. SetInitialValues seeds the fields from the current bus values
 * through the same callbacks that SubscribeToBus registers for later changes. A preselected manual
 * gear is shown by the Flicker coroutine, which SetGear starts and stops.
 */
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Aggregates all the logic assigned to the gearbox elements that belong to the front panel of the truck.
    /// </summary>
    public class TPGearHandler : TruckPanelHandler
    {
        /// <summary>
        /// Mode flags from the IsAutomatic and IsManual keys. When both are false, SetGear shows
        /// the Secuencial label; when both are true, the automatic branch wins because it is tested
        /// first.
        /// </summary>
        private bool _isAutomatic;
        private bool _isManual;
        private bool _isPreselectedGear;
        /// <summary>
        /// While true, SetGear leaves the BigGear and LittleGear digits as they were, so the
        /// previous gear stays lit during a shift.
        /// </summary>
        private bool _isGearboxShifting;
        /// <summary>
        /// _gear is shown on BigGear in manual mode and on LittleGear in automatic mode;
        /// _gearInSecuencial is shown only by Flicker; _automaticGear is cast to
        /// VehiclePhysics.Gearbox.AutomaticGear in SetAutomaticGear.
        /// </summary>
        private int _gear;
        private int _gearInSecuencial;
        private int _automaticGear;
        /// <summary>
        /// Set by Flicker itself when it starts running, and cleared by every SetGear branch that
        /// stops it, so SetGear does not start a second flicker while one is active.
        /// </summary>
        private bool _isFlickering;
        private bool _isEngineRunning;
        /// <summary>
        /// Menu key of the current vehicle from VehicleStaticInfo. It is kept non-null, starting as
        /// empty, because SetGear calls Equals on it.
        /// </summary>
        private string _currentVehicle;
        /// <summary>
        /// True when the ignition key reached position 0 or 1 while the engine was off. Together
        /// with _isEngineRunning it decides whether any gear lamp is lit at all.
        /// </summary>
        private bool _isStartPositionKey;
        private HDES_TP_Gear _descGear;
        /// <summary>
        /// Handle of the running Flicker coroutine, needed to stop it through coroutineService.
        /// </summary>
        private IEnumerator<float> coroutine;

        /// <summary>
        /// Registers the Automatic and Manual labels under their bus keys so that the base
        /// ApplyOnPanel, called from SetTransmision, can toggle them by key.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.IsAutomatic, _descGear.Automatic);
            AddSprite(DataBusKey.IsManual, _descGear.Manual);
        }

        /// <summary>
        /// Caches the HDES_TP_Gear descriptor from this object before the base initialisation runs;
        /// InitDict and all display code dereference _descGear.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descGear = GetComponent<HDES_TP_Gear>();
            base.InitializeComponent(screen, descriptor);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Engine state is seeded first so that the refreshes triggered below already know
            // whether lamps may be lit.
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, GetValue(DataBusKey.EngineRunning, false)));

            // The vehicle with id 0 is only the fallback used when the bus holds no
            // VehicleStaticInfo value yet.
            var vehicle = vehicledb.GetById(0);
            // Reset to empty so that a value that is not a UserVehicleHelper still leaves a
            // non-null key for SetGear.
            _currentVehicle = string.Empty;
            SetVehicleType(new DataBusObject(DataBusKey.VehicleStaticInfo, GetValue(DataBusKey.VehicleStaticInfo, vehicle)));
            SetTransmision(new DataBusObject(DataBusKey.IsManual, GetValue(DataBusKey.IsManual, false)));
            SetTransmision(new DataBusObject(DataBusKey.IsAutomatic, GetValue(DataBusKey.IsAutomatic, false)));
            // Each SetGear call here triggers a full refresh; only the display after the last call
            // reflects all the seeded values.
            SetGear(new DataBusObject(DataBusKey.Gear, GetValue(DataBusKey.Gear, 0)));
            SetGear(new DataBusObject(DataBusKey.GearInSecuencial, GetValue(DataBusKey.GearInSecuencial, 0)));
            SetPreselectedGear(new DataBusObject(DataBusKey.IsPreselectedGear, GetValue(DataBusKey.IsPreselectedGear, false)));
            SetGear(new DataBusObject(DataBusKey.AutomaticGear, GetValue(DataBusKey.AutomaticGear, 3)));
            // IsGearboxShifting carries a bool but goes through SetGear, because that handler
            // assigns only the field whose key matches.
            SetGear(new DataBusObject(DataBusKey.IsGearboxShifting, GetValue(DataBusKey.IsGearboxShifting, false)));
        }

        /// <summary>
        /// Subscriptions mirror UnsubscribeToBus key for key; a key added here must also be removed
        /// there, or the callback stays registered.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.IsAutomatic, SetTransmision);
            databus.SubscribeOnChangeValue(DataBusKey.IsManual, SetTransmision);
            databus.SubscribeOnChangeValue(DataBusKey.Gear, SetGear);
            databus.SubscribeOnChangeValue(DataBusKey.GearInSecuencial, SetGear);
            databus.SubscribeOnChangeValue(DataBusKey.IsPreselectedGear, SetPreselectedGear);
            databus.SubscribeOnChangeValue(DataBusKey.AutomaticGear, SetGear);
            databus.SubscribeOnChangeValue(DataBusKey.IsGearboxShifting, SetGear);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleType);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.IsAutomatic, SetTransmision);
            databus.UnsubscribeOnChangeValue(DataBusKey.IsManual, SetTransmision);
            databus.UnsubscribeOnChangeValue(DataBusKey.Gear, SetGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.GearInSecuencial, SetGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.IsPreselectedGear, SetPreselectedGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.AutomaticGear, SetGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.IsGearboxShifting, SetGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleType);
        }

        /// <summary>
        /// Only a UserVehicleHelper value updates the key; any other value, including null, keeps
        /// the previous key. The display is not refreshed here, and the new key is read on the next
        /// SetGear call.
        /// </summary>
        private void SetVehicleType(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is VehicleDatabase.UserVehicleHelper)
            {
                var userVehicle = dataBusObject.Value as VehicleDatabase.UserVehicleHelper;
                _currentVehicle = userVehicle.MenuKey;
            }
        }

        /// <summary>
        /// Stores the flag only when the key matches. Nothing is redrawn here, so a change in
        /// preselection starts or stops the flicker only on the next SetGear call.
        /// </summary>
        private void SetPreselectedGear(DataBusObject data)
        {
            _isPreselectedGear = data.Id.Equals(DataBusKey.IsPreselectedGear) ? (bool)data.Value : _isPreselectedGear;
        }

        /// <summary>
        /// Key values 0 and 1 arm the start-position flag only while the engine is off, -1 clears
        /// it, and other values leave it unchanged. For example, key 1 with the engine stopped
        /// lights the gear lamps before the engine starts.
        /// </summary>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            var keyState = (int)dataBusObject.Value;
            if (keyState == 0 || keyState == 1)
            {
                if (!_isEngineRunning)
                {
                    _isStartPositionKey = true;                    
                }
            }
            else if (keyState == -1)
            {
                _isStartPositionKey = false;
            }

            SetGear();
        }

        /// <summary>
        /// Casts the value to bool and refreshes; with the engine off and the key not in start
        /// position, SetGear blanks everything.
        /// </summary>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            SetGear();
        }

        /// <summary>
        /// Shared handler for four keys: only the field whose key equals data.Id is overwritten,
        /// the others keep their values, and then the display is rebuilt.
        /// </summary>
        private void SetGear(DataBusObject data)
        {
            _gear = data.Id.Equals(DataBusKey.Gear) ? (int)data.Value : _gear;
            _gearInSecuencial = data.Id.Equals(DataBusKey.GearInSecuencial) ? (int)data.Value : _gearInSecuencial;
            _automaticGear = data.Id.Equals(DataBusKey.AutomaticGear) ? (int)data.Value : _automaticGear;
            _isGearboxShifting = data.Id.Equals(DataBusKey.IsGearboxShifting) ? (bool)data.Value : _isGearboxShifting;
            SetGear();
        }

        /// <summary>
        /// Updates the mode flags and lets the base ApplyOnPanel toggle the label registered in
        /// InitDict. The gear digits are not rebuilt here; they follow on the next SetGear call.
        /// </summary>
        private void SetTransmision(DataBusObject data)
        {
            _isAutomatic = data.Id.Equals(DataBusKey.IsAutomatic) ? (bool)data.Value : _isAutomatic;
            _isManual = data.Id.Equals(DataBusKey.IsManual) ? (bool)data.Value : _isManual;
            ApplyOnPanel(data);
        }

        /// <summary>
        /// Rebuilds all gear lamps from the fields. Engine running or key in start position gives
        /// three layouts: automatic, manual or neither. Any other state turns everything off. Every
        /// branch that does not flicker first stops a running Flicker, so it cannot relight
        /// LittleGear afterwards.
        /// </summary>
        private void SetGear()
        {
            if (_isEngineRunning || _isStartPositionKey)
            {
                if (_isAutomatic)
                {
                    if (_isFlickering)
                    {
                        coroutineService.StopCoroutine(this, coroutine);
                        _isFlickering = false;
                    }
                    SetActive(_descGear.Automatic, true);
                    SetActive(_descGear.Manual, false);
                    SetActive(_descGear.Secuencial, false);
                    // During a shift the digits are left untouched, so the previous gear remains
                    // lit until shifting ends.
                    if (!_isGearboxShifting)
                    {
                        // Automatic layout: BigGear shows the P/R/N/D sprite and LittleGear shows
                        // the numeric _gear.
                        SetAutomaticGear(_descGear.BigGear);
                        SetGear(_descGear.LittleGear, _gear);
                    }
                }
                else if (_isManual)
                {
                    // In manual mode LittleGear shows only the preselected gear, blinking via
                    // Flicker; without a preselection it is blanked.
                    if (_isPreselectedGear)
                    {
                        if (!_isFlickering)
                        {
                            coroutine = coroutineService.StartCoroutine(this, Flicker(0.5f));
                        }
                    }
                    else
                    {
                        if (_isFlickering)
                        {
                            coroutineService.StopCoroutine(this, coroutine);
                            _isFlickering = false;
                        }
                        ShutOffGear(_descGear.LittleGear);
                    }

                    if (!_isGearboxShifting)
                    {
                        // For this one vehicle key, gear 0 is drawn as if the gear value were 10,
                        // which SetGear then maps to a digit through the vehicle multiplier.
                        if (_currentVehicle.Equals("CAR_CHEVROLET") && _gear == 0)
                        {
                            SetGear(_descGear.BigGear, 10);
                        }
                        else
                        {
                            SetGear(_descGear.BigGear, _gear);
                        }
                    }
                    SetActive(_descGear.Automatic, false);
                    SetActive(_descGear.Manual, true);
                    SetActive(_descGear.Secuencial, false);
                }
                else
                {
                    // Neither automatic nor manual: only the Secuencial label is lit and both
                    // digit groups are off.
                    if (_isFlickering)
                    {
                        coroutineService.StopCoroutine(this, coroutine);
                        _isFlickering = false;
                    }
                    ShutOffGear(_descGear.BigGear);
                    ShutOffGear(_descGear.LittleGear);
                    SetActive(_descGear.Automatic, false);
                    SetActive(_descGear.Manual, false);
                    SetActive(_descGear.Secuencial, true);
                }
            }
            else
            {
                // Engine off and key not in start position: every gear lamp and label is off.
                if (_isFlickering)
                {
                    coroutineService.StopCoroutine(this, coroutine);
                    _isFlickering = false;
                }
                ShutOffGear(_descGear.BigGear);
                ShutOffGear(_descGear.LittleGear);
                SetActive(_descGear.Automatic, false);
                SetActive(_descGear.Manual, false);
                SetActive(_descGear.Secuencial, false);
            }
        }

        /// <summary>
        /// Lights only the digit whose index equals RealGear; a value outside the array, such as
        /// -1, turns every digit off.
        /// </summary>
        private void SetActiveLoop(AbstractHComponentDescriptor.LedGear ledGear, int RealGear)
        {
            for (int i = 0; i < ledGear.Numbers.Length; i++)
            {
                SetActive(ledGear.Numbers[i], i == RealGear);
            }
        }

        /// <summary>
        /// Hides both arrows and lights one BigGear sprite chosen from _automaticGear. A value
        /// matching none of the four cases maps to -1, so SetActiveLoop leaves every digit off.
        /// </summary>
        private void SetAutomaticGear(AbstractHComponentDescriptor.LedGear ledGear)
        {
            // We have 4 extra sprites for automatic indicators.
            // P -> 12
            // R -> 9
            // N -> 10
            // D -> 11
            int num;
            switch ((VehiclePhysics.Gearbox.AutomaticGear)_automaticGear)
            {
                case VehiclePhysics.Gearbox.AutomaticGear.P:
                    num = 12;
                    break;
                case VehiclePhysics.Gearbox.AutomaticGear.R:
                    num = 9;
                    break;
                case VehiclePhysics.Gearbox.AutomaticGear.N:
                    num = 10;
                    break;
                case VehiclePhysics.Gearbox.AutomaticGear.D:
                    num = 11;
                    break;
                default:
                    num = -1;
                    break;
            }

            if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow))
            {
                SetActive(ledGear.ShortGearArrow, false);
            }

            if (ObjectUtil.IsNotNull(ledGear.LongGearArrow))
            {
                SetActive(ledGear.LongGearArrow, false);
            }

            SetActiveLoop(ledGear, num);
        }

        /// <summary>
        /// Maps a gear value to a digit plus an optional arrow using the vehicle's
        /// HudData.multiplier, which groups that many consecutive gears under one digit. Example
        /// with multiplier 2: gear 3 gives 3 % 2 == 1, so the short arrow and digit (3+1)/2 = 2;
        /// gear 4 gives the long arrow and digit 4/2 = 2. With multiplier 1 the remainder is never
        /// 1, so no arrow is shown and the digit equals the gear.
        /// </summary>
        private void SetGear(AbstractHComponentDescriptor.LedGear ledGear, int gear)
        {
            // Read on every call, so a change of VehicleStaticInfo takes effect on the next
            // redraw.
            int multiplier = databus.Read<VehicleDatabase.UserVehicleHelper>(DataBusKey.VehicleStaticInfo).HudData.multiplier;
            bool isShortArrow = System.Math.Abs(gear) % multiplier == 1;
            if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow) && ObjectUtil.IsNotNull(ledGear.LongGearArrow))
            {
                if (multiplier == 1)
                {
                    SetActive(ledGear.ShortGearArrow, false);
                    SetActive(ledGear.LongGearArrow, false);
                }
                else
                {
                    // Arrows are lit only for positive gears, never for gear 0 or a negative gear.
                    SetActive(ledGear.ShortGearArrow, isShortArrow && gear != 0 && !(gear < 0));
                    SetActive(ledGear.LongGearArrow, !isShortArrow && gear != 0 && !(gear < 0));
                }
            }

            int RealGear = (isShortArrow ? gear + 1 : gear) / multiplier;
            // Any negative gear uses index 9. In automatic mode that digit is suppressed below, so
            // it appears only outside automatic mode.
            RealGear = gear < 0 ? 9 : RealGear;
            for (int i = 0; i < ledGear.Numbers.Length; i++)
            {
                SetActive(ledGear.Numbers[i], i == RealGear && (!_isAutomatic || !(gear < 0)));
            }
        }

        /// <summary>
        /// Turns off both arrows, where present, and every digit of the group. Used whenever a
        /// group must be blank, and by Flicker for its dark phase.
        /// </summary>
        private void ShutOffGear(AbstractHComponentDescriptor.LedGear ledGear)
        {
            if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow))
            {
                SetActive(ledGear.ShortGearArrow, false);
            }
            if (ObjectUtil.IsNotNull(ledGear.LongGearArrow))
            {
                SetActive(ledGear.LongGearArrow, false);
            }
            foreach (UnityEngine.UI.Image number in ledGear.Numbers)
            {
                SetActive(number, false);
            }
        }

        /// <summary>
        /// Alternates LittleGear between _gearInSecuencial and dark, each phase lasting the given
        /// seconds, so 0.5 gives a one-second cycle. It loops until SetGear stops it through
        /// coroutineService; if preselection is cleared while it runs, it only keeps blanking.
        /// </summary>
        private IEnumerator<float> Flicker(float seconds)
        {
            _isFlickering = true;
            while (true)
            {
                if (_isPreselectedGear)
                {
                    SetGear(_descGear.LittleGear, _gearInSecuencial);
                }
                yield return CoroutineUtils.WaitForSeconds(seconds);
                ShutOffGear(_descGear.LittleGear);
                yield return CoroutineUtils.WaitForSeconds(seconds);
            }
        }
    }
}
