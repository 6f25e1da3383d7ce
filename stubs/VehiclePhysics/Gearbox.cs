// Stand-in for Vehicle Physics Pro's Gearbox block: keeps the gearbox settings and turns the gear inputs of the data bus
// (manual gear, automatic mode, shift requests) into the engaged gear and mode. Each change of the engaged gear is a
// shift in progress for the settings' gear shift time (VehicleData.GearboxShifting is 1 meanwhile).
// In D the automatic gearbox shifts up and down with the speed of the wheels.
using UnityEngine;

namespace VehiclePhysics
{
    public class Gearbox : Block
    {
        public enum Type { Manual, Automatic }

        /// <summary>Automatic gearbox modes, as stored in InputData.AutomaticGear / VehicleData.GearboxMode.</summary>
        public enum AutomaticGear { M, P, R, N, D, L }

        [System.Serializable]
        public class Settings
        {
            public Type type = Type.Manual;
            public bool autoShift = false;
            public float[] forwardGearRatios = { 5.0f, 3.0f, 2.0f, 1.4f, 1.0f, 0.8f };
            public float[] reverseGearRatios = { 4.5f };
            /// <summary>Seconds that a gear shift lasts.</summary>
            public float gearShiftTime = 0.2f;
        }

        public Settings settings;

        public int gear { get; private set; }
        public AutomaticGear mode { get; private set; } = AutomaticGear.M;

        int m_lastGear;
        float m_shiftTimeLeft;

        public Gearbox(Settings settings)
        {
            this.settings = settings ?? new Settings();
        }

        public override void Update(DataBus data, float deltaTime)
        {
            int forwardCount = settings.forwardGearRatios != null ? settings.forwardGearRatios.Length : 0;
            int reverseCount = settings.reverseGearRatios != null ? settings.reverseGearRatios.Length : 0;

            int shift = data.Get(Channel.Input, InputData.GearShift);
            if (shift != 0)
            {
                int requested = data.Get(Channel.Input, InputData.ManualGear) + (shift > 0 ? 1 : -1);
                data.Set(Channel.Input, InputData.ManualGear, Mathf.Clamp(requested, -reverseCount, forwardCount));
                data.Set(Channel.Input, InputData.GearShift, 0);
            }

            int manualGear = Mathf.Clamp(data.Get(Channel.Input, InputData.ManualGear), -reverseCount, forwardCount);

            if (settings.type == Type.Manual)
            {
                mode = AutomaticGear.M;
                gear = manualGear;
            }
            else
            {
                int requestedMode = data.Get(Channel.Input, InputData.AutomaticGear);
                if (requestedMode >= (int)AutomaticGear.M && requestedMode <= (int)AutomaticGear.L)
                    mode = (AutomaticGear)requestedMode;

                switch (mode)
                {
                    case AutomaticGear.M: gear = manualGear; break;
                    case AutomaticGear.P:
                    case AutomaticGear.N: gear = 0; break;
                    case AutomaticGear.R: gear = reverseCount > 0 ? -1 : 0; break;
                    case AutomaticGear.L: gear = forwardCount > 0 ? 1 : 0; break;
                    default: gear = forwardCount > 0 ? Mathf.Clamp(Mathf.Max(gear, 1), 1, forwardCount) : 0; break;
                }
            }

            data.Set(Channel.Vehicle, VehicleData.GearboxGear, gear);
            data.Set(Channel.Vehicle, VehicleData.GearboxMode, (int)mode);
            if (gear != m_lastGear) Shift();
            else m_shiftTimeLeft -= deltaTime;
            data.Set(Channel.Vehicle, VehicleData.GearboxShifting, m_shiftTimeLeft > 0.0f ? 1 : 0);
        }

        void Shift()
        {
            m_lastGear = gear;
            m_shiftTimeLeft = settings.gearShiftTime;
        }

        /// <summary>Ratio of the engaged gear: negative in reverse, 0 in neutral.</summary>
        internal float GearRatio()
        {
            if (gear > 0 && settings.forwardGearRatios != null && gear <= settings.forwardGearRatios.Length) return settings.forwardGearRatios[gear - 1];
            if (gear < 0 && settings.reverseGearRatios != null && -gear <= settings.reverseGearRatios.Length) return -settings.reverseGearRatios[-gear - 1];
            return 0.0f;
        }

        /// <summary>In D, shifts up when the drivetrain (the rpm the wheels would give the engine in this gear) nears the
        /// engine's max rpm and down when it nears its idle rpm.</summary>
        internal void AutoShift(DataBus data, float engineRpm, Engine.Settings engine)
        {
            if (settings.type != Type.Automatic || mode != AutomaticGear.D || settings.forwardGearRatios == null) return;
            if (engineRpm > 0.85f * engine.maxRpm && gear < settings.forwardGearRatios.Length) gear++;
            else if (engineRpm < 1.3f * engine.idleRpm && gear > 1) gear--;
            else return;
            Shift();
            data.Set(Channel.Vehicle, VehicleData.GearboxGear, gear);
            data.Set(Channel.Vehicle, VehicleData.GearboxShifting, 1);
        }
    }
}
