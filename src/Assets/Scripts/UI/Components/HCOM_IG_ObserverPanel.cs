/*
 * Mirrors live vehicle telemetry onto LED-style digit displays: automatic gear, manual gear with
 * short and long arrows, retarder, RPM and speed. The panel removes itself during
 * InitializeComponent unless the product configuration enables the observer panel. Once the
 * telemetry service reports ready, Update polls it every frame and redraws all readouts. Each
 * digit is shown by activating one GameObject per place. Whether a retarder exists is probed once
 * and cached.
 */
using System;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_ObserverPanel : AbstractHComponent
    {
        [Inject]
        private TellaDor.Configuration.IConfiguration _configuration;

        [Inject]
        private ITelemetryService _telemetryService;

        [Inject]
        private IGlobalTelemetryService _globalTelemetryService;

        private HDES_IG_ObserverPanel observerDescriptor;

        private int _gear;

        private int _automaticGear;

        private int _retarder;

        private float _rpm;

        private float _velocity;

        private bool _initialized;

        /// <summary>
        /// _checkRetarder records that the retarder probe has run. _hasRetarder holds the probe's
        /// result and means something only after that.
        /// </summary>
        private bool _checkRetarder;

        private bool _hasRetarder;

        /// <summary>
        /// Without the observer feature, the code clears enabled as well as calling Destroy.
        /// Destroy takes effect only after the current frame, and Update must not run before then
        /// with no observerDescriptor.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            if(!_configuration.ProductModel.ProductHasObserverPanel){
                enabled = false;
                Destroy(gameObject);
                return;
            }

            observerDescriptor = descriptor as HDES_IG_ObserverPanel;
            _retarder = 0;
            _automaticGear = 0;
            _gear = 0;
            _velocity = 0;
            _rpm = 0;
            _initialized = true;
        }

        public override void ShowComponent(object screenData)
        {
        }

        /// <summary>
        /// Nothing is redrawn until the service reports ready, so the displays keep their previous
        /// state.
        /// </summary>
        private void Update()
        {
            if (!_telemetryService.IsServiceReady)
                return;
            SetTelemetry();
        }

        private void SetTelemetry()
        {
            SetGear();
            SetRetarder();
            SetRPM();
            SetVelocity();
        }

        private void SetRPM()
        {
            SetRPM(observerDescriptor.rpm, _telemetryService.GetValue(TelemetryId.RPM));
        }

        /// <summary>
        /// The first call asks whether the telemetry carries a retarder value, shows or hides the
        /// retarder canvas by alpha, and writes the first value. Later calls only refresh the text.
        /// For a vehicle without a retarder, every later call returns at the top.
        /// </summary>
        private void SetRetarder()
        {
            if (!_hasRetarder && _checkRetarder)
                return;

            if (!_checkRetarder)
            {
                _hasRetarder = _telemetryService.ContainsId(TelemetryId.Retarder);
                observerDescriptor.RetarderCanvas.alpha = _hasRetarder ? 1 : 0;
                observerDescriptor.RetarderText.text = _hasRetarder ? _telemetryService.GetValue(TelemetryId.Retarder).ToString() : string.Empty;
                _checkRetarder = true;
            }
            else
            {
                observerDescriptor.RetarderText.text = _telemetryService.GetValue(TelemetryId.Retarder).ToString();
            }
        }

        private void SetGear()
        {
            SetAutomaticGear(observerDescriptor.gears, (int)_telemetryService.GetValue(TelemetryId.AutomaticGear));
            SetGear(observerDescriptor.littleGear, (int)_telemetryService.GetValue(TelemetryId.GearShift));
        }

        /// <summary>
        /// Maps the automatic gearbox values P, R, N and D to LED slots 0 to 3. Any other value
        /// gives -1, which turns every slot off.
        /// </summary>
        private void SetAutomaticGear(AbstractHComponentDescriptor.LedGear ledGear, int gear)
        {
            var index = gear;
            switch (gear)
            {
                case (int) VehiclePhysics.Gearbox.AutomaticGear.P:
                    index = 0;
                    break;
                case (int) VehiclePhysics.Gearbox.AutomaticGear.R:
                    index = 1;
                    break;
                case (int) VehiclePhysics.Gearbox.AutomaticGear.N:
                    index = 2;
                    break;
                case (int) VehiclePhysics.Gearbox.AutomaticGear.D:
                    index = 3;
                    break;
                default:
                    index = -1;
                    break;
            }

            for (int i = 0; i < observerDescriptor.gears.Numbers.Length; i++)
            {
                HUDTools.SetActive(ledGear.Numbers[i].gameObject, i == index);
            }
        }

        /// <summary>
        /// m comes from the vehicle info and is 1 when the info is absent. It folds m gearbox gears
        /// into one displayed number, and a remainder of 1 marks the short half. With m = 2, gear 3
        /// is short and shows (3+1)/2 = 2 with the short arrow, while gear 4 is long and shows 4/2
        /// = 2 with the long arrow. Gear 0 lights slot 0 with no arrow, and any negative gear
        /// lights slot 9. With m = 1 the remainder is always 0, so both arrows stay off and the
        /// slot is the gear itself.
        /// </summary>
        private void SetGear(AbstractHComponentDescriptor.LedGear ledGear, int gear)
        {
            int m = 1;
            if (ObjectUtil.IsNotNull(_globalTelemetryService.VehicleInfo))
            {
                m = _globalTelemetryService.VehicleInfo.multiplier;
            }
            bool isShortGear = Math.Abs(gear) % m == 1;

            if (m == 1)
            {
                HUDTools.SetActive(ledGear.ShortGearArrow.gameObject, false);
                HUDTools.SetActive(ledGear.LongGearArrow.gameObject, false);
            }else
            {
                HUDTools.SetActive(ledGear.ShortGearArrow.gameObject, isShortGear && gear != 0 && gear >= 0);
                HUDTools.SetActive(ledGear.LongGearArrow.gameObject, !isShortGear && gear != 0 && gear >= 0);
            }
            int i = ((isShortGear ? (gear + 1) : gear) / m);
                    i = gear < 0 ? 9 : i;
            for (int j = 0; j < ledGear.Numbers.Length; j++)
            {
                HUDTools.SetActive(ledGear.Numbers[j].gameObject, (j == i && i >= 0));
            }
        }

        private void SetVelocity()
        {
            SetKilometersPerHour(observerDescriptor.velocity , _telemetryService.GetValue(TelemetryId.Velocity));
        }

        /// <summary>
        /// Uses the integer part of the absolute speed and keeps leading zeros, so 57.8 gives
        /// hundreds 0, tens 5 and units 7. Only the last three digits are drawn, so 1234 shows 234.
        /// The unit label is shown only for speeds above zero.
        /// </summary>
        private void SetKilometersPerHour(AbstractHComponentDescriptor.LedKilometer ledKilometer, float kilometer)
        {
            var unity = Math.Abs(((int) kilometer)) % 10;
            var tens = Math.Abs(((int) kilometer)) / 10;
            var ten = Math.Abs(tens) % 10;
            var hundred = Math.Abs((Math.Abs(tens) / 10)) % 10;

            if (ledKilometer.KilometerUnit != null)
                HUDTools.SetActive(ledKilometer.KilometerUnit.gameObject, kilometer > 0);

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
                HUDTools.SetActive(ledKilometer.NumbersUnit[i].gameObject, i == unity);
            }
        }

        /// <summary>
        /// ToString("0000") rounds to a whole number and pads it to four digits. For example, 850.6
        /// becomes "0851" and lights 0, 8, 5 and 1 from thousands to units, with leading zeros
        /// staying lit. The point and the indicator, when present, are always shown.
        /// </summary>
        public void SetRPM(AbstractHComponentDescriptor.LedLoeaderTachometer rpmDescriptor, float rpm)
        {
            int _out;
            var _rpm = rpm.ToString("0000");

            for (int i = 0; i < rpmDescriptor.NumbersUnit.Length; i++)
            {
                int.TryParse(_rpm.Substring(3, 1), out _out);
                HUDTools.SetActive(rpmDescriptor.NumbersUnit[i].gameObject, i == _out);
            }

            for (int i = 0; i < rpmDescriptor.NumbersTen.Length; i++)
            {
                int.TryParse(_rpm.Substring(2, 1), out _out);
                HUDTools.SetActive(rpmDescriptor.NumbersTen[i].gameObject, i == _out);
            }

            for (int i = 0; i < rpmDescriptor.NumbersHundred.Length; i++)
            {
                int.TryParse(_rpm.Substring(1, 1), out _out);
                HUDTools.SetActive(rpmDescriptor.NumbersHundred[i].gameObject, i == _out);
            }

            for (int i = 0; i < rpmDescriptor.NumbersUnitThousand.Length; i++)
            {
                int.TryParse(_rpm.Substring(0, 1), out _out);
                HUDTools.SetActive(rpmDescriptor.NumbersUnitThousand[i].gameObject, i == _out);
            }

            if (rpmDescriptor.Point != null)
                HUDTools.SetActive(rpmDescriptor.Point.gameObject, true);

            if (rpmDescriptor.RPMIndicator != null)
                HUDTools.SetActive(rpmDescriptor.RPMIndicator.gameObject, true);
        }
    }
}
