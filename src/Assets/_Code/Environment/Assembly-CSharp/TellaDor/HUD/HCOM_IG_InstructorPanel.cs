/*
 * Drives an instructor-side dashboard of LED images: engine-running flag, handbrake lamp, gear
 * (automatic P/R/N/D plus a numbered manual gear with arrows) and a three-digit speed readout.
 * Values arrive as change events from the injected data bus. Each handler caches the new value in
 * a field and then calls a parameterless redraw method. Each redraw lights its images only while
 * the cached engine flag is true and switches them all off otherwise. Because every display
 * depends on that flag, an engine change redraws all three, and setup pushes the bus's current
 * values through the same handlers.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using static VehiclePhysics.Gearbox;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_InstructorPanel : AbstractHComponent
    {
        // <summary>
        // Databus interface to get/set data from and to databus_service
        // </summary>
        [Inject]
        protected IDataBusService databus;

        /// <summary>
        /// Filled by an "as" cast, so it is null when the descriptor passed to InitializeComponent
        /// is a different type; every redraw dereferences it.
        /// </summary>
        private HDES_IG_InstructorPanel instructorDescriptor;
        /// <summary>
        /// Last values seen from the bus, kept so a display can be redrawn from cache when only the
        /// engine flag changes.
        /// </summary>
        private int _gear;
        private int _automaticGear;
        private bool _isEngineRunning;
        private bool _isHandBrake;
        private float _velocity;

        /// <summary>
        /// Subscribes first, resets the caches, then replays the bus's current values (or the reset
        /// defaults when a key is absent) through the handlers. The engine flag is replayed first
        /// so the later calls draw against it. Both gear keys share one SetGear handler.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            instructorDescriptor = descriptor as HDES_IG_InstructorPanel;

            // Subscribe to data bus objects
            databus.SubscribeOnChangeValue<int>(DataBusKey.AutomaticGear, SetGear);
            databus.SubscribeOnChangeValue<bool>(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue<bool>(DataBusKey.HandBrake, SetHandBrake);
            databus.SubscribeOnChangeValue<float>(DataBusKey.Velocity, SetVelocity);
            databus.SubscribeOnChangeValue<int>(DataBusKey.Gear, SetGear);

            //Initialize values
            _isHandBrake = false;
            _isEngineRunning = false;
            _automaticGear = 0;
            _gear = 0;
            _velocity = 0; 

            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, GetValue<bool>(DataBusKey.EngineRunning, _isEngineRunning)));
            SetGear(new DataBusObject(DataBusKey.AutomaticGear, GetValue<int>(DataBusKey.AutomaticGear, _automaticGear)));
            SetGear(new DataBusObject(DataBusKey.Gear, GetValue<int>(DataBusKey.Gear, _gear)));
            SetHandBrake(new DataBusObject(DataBusKey.HandBrake, GetValue<bool>(DataBusKey.HandBrake,  _isHandBrake)));
            SetVelocity(new DataBusObject(DataBusKey.Velocity, GetValue<float>(DataBusKey.Velocity,  _velocity)));
        }

        public override void ShowComponent(object screenData)
        {
        }

        private void OnDestroy() 
        {
            // Removes exactly the five subscriptions made in InitializeComponent, including
            // SetGear once for each gear key.
            databus.UnsubscribeOnChangeValue<int>(DataBusKey.AutomaticGear, SetGear);
            databus.UnsubscribeOnChangeValue<bool>(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue<bool>(DataBusKey.HandBrake, SetHandBrake);
            databus.UnsubscribeOnChangeValue<float>(DataBusKey.Velocity, SetVelocity);
            databus.UnsubscribeOnChangeValue<int>(DataBusKey.Gear, SetGear);
        }

        #region HandBrake

        /// <summary>
        /// Store the last value and call to set the value
        /// </summary>
        /// <param name="dataBusObject"></param>
        private void SetHandBrake(DataBusObject dataBusObject)
        {
            // A value that is not a bool leaves the previous handbrake state but still redraws.
            if (dataBusObject.Value is bool)
            {
                _isHandBrake = (bool)dataBusObject.Value;
            }
            SetHandBrake();
        }

        /// <summary>
        /// Activate only if isEngineRunning is true
        /// </summary>
        private void SetHandBrake()
        {
            // The lamp is lit only when the engine is running and the brake is on; with the engine
            // off it is forced dark whatever the brake state.
            if (_isEngineRunning)
            {
                HUDTools.SetActive(instructorDescriptor.handBrake.gameObject, _isHandBrake);
            }
            else
            {
                HUDTools.SetActive(instructorDescriptor.handBrake.gameObject, false);
            }
        }

        #endregion

        #region EngineRunning

        /// <summary>
        /// Store the last value and call to every set value
        /// </summary>
        /// <param name="dataBusObject"></param>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            // Cast without a type check, unlike SetHandBrake. All three displays are redrawn
            // because each one reads this flag.
            _isEngineRunning = (bool)dataBusObject.Value;

            SetGear();
            SetHandBrake();
            SetVelocity();
        }

        #endregion

        #region Gear

        /// <summary>
        /// Take two kind of data , automatic gear and normal gear value
        /// Set both even if IsEngineRunning is false
        /// </summary>
        /// <param name="data"></param>
        private void SetGear(DataBusObject data)
        {
            // One handler serves both gear keys: the Id selects which cache takes the value and
            // the other keeps its last value. Both gear displays are then redrawn together.
            _automaticGear = data.Id.Equals(DataBusKey.AutomaticGear) ? (int)data.Value : _automaticGear;
            _gear = data.Id.Equals(DataBusKey.Gear) ? (int)data.Value : _gear;
            
            SetGear();
        }

        /// <summary>
        /// Activate only if isEngineRunning is true
        /// </summary>
        private void SetGear()
        {
            // Engine off blanks both gear displays, including arrows, so no stale gear stays lit.
            if (_isEngineRunning)
            {
                SetAutomaticGear(instructorDescriptor.gears);
                SetGear(instructorDescriptor.littleGear, _gear);
            }
            else
            {
                ShutOffGear(instructorDescriptor.gears);
                ShutOffGear(instructorDescriptor.littleGear);
            }
        }

        /// <summary>
        /// Switch between the automatic gear types
        /// </summary>
        /// <param name="ledGear"></param>
        private void SetAutomaticGear(AbstractHComponentDescriptor.LedGear ledGear)
        {
            int auxID;
            // The cached int is read as the Gearbox AutomaticGear enum. P, R, N and D map to LED
            // slots 0 to 3, and any other value gives -1, so no slot matches and every automatic
            // LED goes dark.
            AutomaticGear id = (AutomaticGear)(_automaticGear);
            switch (id)
            {
                case AutomaticGear.P:
                    auxID = 0;
                    break;
                case AutomaticGear.R:
                    auxID = 1;
                    break;
                case AutomaticGear.N:
                    auxID = 2;
                    break;
                case AutomaticGear.D:
                    auxID = 3;
                    break;
                default:
                    auxID = -1;
                    break;
            }

            // Exactly one LED is active when auxID is 0 to 3; the rest are switched off.
            for (int i = 0; i < instructorDescriptor.gears.Numbers.Length; i++)
            {
                HUDTools.SetActive(ledGear.Numbers[i].gameObject, i == auxID);
            }

        }

        private void SetGear(AbstractHComponentDescriptor.LedGear ledGear, int gear)
        {
            // Read from the bus on every call, so a change in the vehicle's multiplier takes
            // effect at the next gear redraw.
            var multiplier = databus.Read<VehicleDatabase.UserVehicleHelper>(DataBusKey.VehicleStaticInfo).HudData.multiplier;
            // With multiplier 2, gear 3 gives 3 % 2 == 1 (odd) and gear 4 gives 0 (even). With
            // multiplier 1, the remainder is always 0, so isOdd is always false.
            bool isOdd = System.Math.Abs(gear) % multiplier == 1;

            // A multiplier of 1 means one numeral per gear, so neither arrow is used.
            if (multiplier == 1)
            {
                HUDTools.SetActive(ledGear.ShortGearArrow.gameObject, false);
                HUDTools.SetActive(ledGear.LongGearArrow.gameObject, false);
            }
            else
            {
                // Arrows light only for positive gears: odd gears take the short arrow and even
                // gears the long one. Gear 0 and reverse light neither.
                HUDTools.SetActive(ledGear.ShortGearArrow.gameObject, (isOdd && ((gear != 0) && !(gear < 0))));	  // ODD
                HUDTools.SetActive(ledGear.LongGearArrow.gameObject, (!isOdd && ((gear != 0) && !(gear < 0))));       // EVEN
            }

            // Odd gears round up before dividing. With multiplier 2, gear 3 gives (3+1)/2 = 2 and
            // gear 4 gives 4/2 = 2, so both show numeral 2 and the arrow tells them apart; gear 0
            // gives numeral 0.
            int index = (isOdd ? gear + 1 : gear) / multiplier;
            // For negative gears the index becomes 9, but the loop below also requires gear >= 0,
            // so a negative gear lights no numeral and no arrow.
            index = (gear < 0) ? 9 : index;

            for (int i = 0; i < ledGear.Numbers.Length; i++)
            {
                HUDTools.SetActive(ledGear.Numbers[i].gameObject, (i == index) && !(gear < 0));
            }
        }

        /// <summary>
        /// Turned off all any gear component
        /// </summary>
        /// <param name="ledGear"></param>
        private void ShutOffGear(AbstractHComponentDescriptor.LedGear ledGear)
        {
            // Arrows are null-checked here because a LedGear may lack them; Numbers is iterated
            // without a check.
            if (ObjectUtil.IsNotNull(ledGear.LongGearArrow))
                HUDTools.SetActive(ledGear.LongGearArrow.gameObject, false);

            if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow))
                HUDTools.SetActive(ledGear.ShortGearArrow.gameObject, false);

            foreach (var item in ledGear.Numbers)
            {
                HUDTools.SetActive(item.gameObject, false);
            }
        }

        #endregion

        #region DataBus functions

        /// <summary>
        /// Generic function to check if a DataBusKey exits and return the value or the default value
        /// </summary>
        /// <typeparam name="T">Needs to be the correct type of the value as you expect </typeparam>
        /// <param name="id"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        private T GetValue<T>(DataBusKey id, T defaultValue)
        {
            DataBusObject data;
            // When the key exists, the stored value is cast straight to T, so T must match the
            // stored type or the cast throws; an absent key returns the caller's default.
            if (databus.TryRead(id, out data))
            {
                return (T)data.Value;
            }

            return defaultValue;
        }
        
        #endregion

        #region Velocity

        /// <summary>
        /// Take velocity changes and call to set km/h
        /// </summary>
        /// <param name="data"></param>
        private void SetVelocity(DataBusObject data)
        {
            // A call with any other Id keeps the cached speed and only redraws.
            _velocity = data.Id.Equals(DataBusKey.Velocity) ? (float)data.Value : _velocity;
            SetVelocity();
        }

        /// <summary>
        /// Activate only if isEngineRunning is true
        /// </summary>
        private void SetVelocity()
        {
            // Engine off blanks the unit label and all digits instead of showing a speed.
            if (_isEngineRunning)
            {
                SetKilometersPerHour(instructorDescriptor.velocity, _velocity);
            }
            else
            {
                ShutOffKilometer(instructorDescriptor.velocity);
            }
        }

        /// <summary>
        /// Shows the hundreds, tens and units digits of the km/h value
        /// </summary>
        /// <param name="ledKilometer"></param>
        /// <param name="kilometer"></param>
        private void SetKilometersPerHour(AbstractHComponentDescriptor.LedKilometer ledKilometer, float kilometer)
        {
            // The fraction is truncated and the sign dropped. For example, 123.7 gives unit 3, dec
            // 12, ten 2, hundred 1, and 1234 shows 234 because hundred is taken mod 10.
            int unit = System.Math.Abs((int)kilometer) % 10;
            int dec = System.Math.Abs((int)kilometer) / 10;
            int ten = System.Math.Abs(dec) % 10;
            int hundred = System.Math.Abs((int)System.Math.Abs(dec) / 10) % 10;

            // The unit label is optional and shows only for speeds above zero, while the digits
            // show even at zero (all three at 0).
            if (ledKilometer.KilometerUnit != null)
                HUDTools.SetActive(ledKilometer.KilometerUnit.gameObject, (kilometer > 0));

            for (int i = 0; i < ledKilometer.NumbersHundred.Length; i++)
            {
                HUDTools.SetActive(ledKilometer.NumbersHundred[i].gameObject, i == hundred);
            }

            for (int i = 0; i < ledKilometer.NumbersTen.Length; i++)
            {
                HUDTools.SetActive(ledKilometer.NumbersTen[i].gameObject, i == ten);
            }

            for (int i = 0; i < ledKilometer.NumbersUnit.Length; i++)
            {
                HUDTools.SetActive(ledKilometer.NumbersUnit[i].gameObject, i == unit);
            }
        }

        /// <summary>
        /// To Turned off all any km/h component
        /// </summary>
        /// <param name="ledKilometer"></param>
        private void ShutOffKilometer(AbstractHComponentDescriptor.LedKilometer ledKilometer)
        {
            // Same image groups that SetKilometersPerHour lights, all forced off.
            if (ledKilometer.KilometerUnit != null)
                HUDTools.SetActive(ledKilometer.KilometerUnit.gameObject, false);

            foreach (Image image in ledKilometer.NumbersHundred)
            {
                HUDTools.SetActive(image.gameObject, false);
            }

            foreach (Image image in ledKilometer.NumbersTen)
            {
                HUDTools.SetActive(image.gameObject, false);
            }

            foreach (Image image in ledKilometer.NumbersUnit)
            {
                HUDTools.SetActive(image.gameObject, false);
            }
        }
        #endregion
    }
}
