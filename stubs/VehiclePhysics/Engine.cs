// Stand-in for Vehicle Physics Pro's Engine block: keeps the engine settings and runs a plain engine: the ignition key
// input starts and stops it, the throttle (with the idle control below the idle rpm) gives a flat torque curve up to
// the max rpm, less the friction torque, and the net torque turns the engine's inertia against the load the drivetrain
// puts on it (none when it runs free). Dragged below the stall rpm it stalls. It writes its state on the data bus:
// working, starting, stalled, rpm, load, torque, power and the fuel rate, which follows the power it gives.
using UnityEngine;

namespace VehiclePhysics
{
    public class Engine : Block
    {
        public enum ClutchType { DiskFriction, TorqueConverter, FluidCoupling }

        [System.Serializable]
        public class Settings
        {
            public float idleRpm = 600.0f;
            public float maxRpm = 6000.0f;
            /// <summary>Throttle the idle control may apply to keep the idle rpm.</summary>
            [Range(0, 1)] public float maxIdleThrottle = 0.25f;
            /// <summary>Torque (Nm) at full throttle, from the idle rpm to the max rpm.</summary>
            public float peakRpmTorque = 300.0f;
            /// <summary>Friction torque (Nm) at the max rpm; it falls with the rpm.</summary>
            public float frictionTorque = 30.0f;
            /// <summary>Inertia of the engine and flywheel (kg m2).</summary>
            public float inertia = 0.3f;
            /// <summary>Below this rpm a working engine stalls.</summary>
            public float stallRpm = 300.0f;
            /// <summary>Fuel (g/s) burnt while working, whatever the power.</summary>
            public float idleFuelRate = 0.3f;
            /// <summary>Fuel (g) burnt per kWh of power given.</summary>
            public float specificFuelConsumption = 220.0f;
            /// <summary>Mass of air burnt per mass of fuel.</summary>
            public float airFuelRatio = 14.5f;
        }

        [System.Serializable]
        public class ClutchSettings
        {
            public ClutchType type = ClutchType.DiskFriction;
            /// <summary>Torque (Nm) the fully engaged disk clutch transmits before it slips.</summary>
            public float maxTorqueTransfer = 450.0f;
        }

        public Settings settings;
        public ClutchSettings clutchSettings;

        /// <summary>Minimum rpm the engine keeps while working (e.g. fast idle of a hydraulic machine).</summary>
        public float idleRpmOverride;

        public bool working { get; private set; }
        public bool stalled { get; private set; }
        public float rpm => angularVelocity * RadsToRpm;
        /// <summary>Engine speed in rad/s.</summary>
        public float angularVelocity { get; set; }
        /// <summary>Torque (Nm) the engine gives now, friction taken off.</summary>
        public float torque { get; private set; }
        /// <summary>Power (kW) the combustion gives now.</summary>
        public float power { get; private set; }
        /// <summary>Fuel burnt now (g/s).</summary>
        public float fuelRate { get; private set; }

        const float RadsToRpm = 60.0f / (2.0f * Mathf.PI);

        bool starting;
        float throttleUsed;

        public Engine(Settings settings, ClutchSettings clutchSettings = null)
        {
            this.settings = settings ?? new Settings();
            this.clutchSettings = clutchSettings ?? new ClutchSettings();
        }

        float idleRpm => Mathf.Max(settings.idleRpm, idleRpmOverride);

        /// <summary>An engine running free, with no load on it.</summary>
        public override void Update(DataBus data, float deltaTime)
        {
            ReadKey(data);
            float netTorque = Torque(Throttle(data));
            Turn(netTorque, deltaTime);
            Publish(data);
        }

        /// <summary>Starts the engine on the start position of the key, stops it on the stop position.</summary>
        internal void ReadKey(DataBus data)
        {
            int key = data.Get(Channel.Input, InputData.Key);
            starting = key > 0 && !working;
            if (starting)
            {
                working = true;
                stalled = false;
                angularVelocity = Mathf.Max(angularVelocity, idleRpm / RadsToRpm);
            }
            else if (key < 0)
            {
                working = false;
            }
        }

        internal static float Throttle(DataBus data)
        {
            return Mathf.Clamp01(data.Get(Channel.Input, InputData.Throttle) / 10000.0f);
        }

        /// <summary>Net torque (Nm) for the throttle: the combustion torque (idle control and rev limiter applied)
        /// less the friction.</summary>
        internal float Torque(float throttle)
        {
            float r = rpm;
            float friction = settings.frictionTorque * (0.3f + 0.7f * Mathf.Clamp01(r / Mathf.Max(settings.maxRpm, 1.0f)));
            if (r <= 0.0f) friction = 0.0f;
            throttleUsed = 0.0f;
            if (working)
            {
                // The idle control keeps the idle rpm; a fast idle (a machine's governed speed) may take full throttle.
                float idle = idleRpm;
                float idleControl = Mathf.Clamp01((idle - r) / (0.05f * idle)) * (idleRpmOverride > settings.idleRpm ? 1.0f : settings.maxIdleThrottle);
                throttleUsed = r >= settings.maxRpm ? 0.0f : Mathf.Max(throttle, idleControl);
            }

            float combustion = throttleUsed * settings.peakRpmTorque;
            power = combustion * angularVelocity / 1000.0f;
            torque = combustion - friction;
            return torque;
        }

        /// <summary>Turns the engine by the net torque less the load torque over the step; it stalls when dragged
        /// below the stall rpm.</summary>
        internal void Turn(float netTorque, float deltaTime)
        {
            angularVelocity = Mathf.Max(0.0f, angularVelocity + netTorque / Mathf.Max(settings.inertia, 0.01f) * deltaTime);
        }

        /// <summary>Checks the stall and writes the engine state on the bus.</summary>
        internal void Publish(DataBus data)
        {
            if (working && !starting && rpm < settings.stallRpm)
            {
                working = false;
                stalled = true;
            }

            fuelRate = working ? settings.idleFuelRate + Mathf.Max(0.0f, power) * settings.specificFuelConsumption / 3600.0f : 0.0f;

            data.Set(Channel.Vehicle, VehicleData.EngineWorking, working ? 1 : 0);
            data.Set(Channel.Vehicle, VehicleData.EngineStarting, starting ? 1 : 0);
            data.Set(Channel.Vehicle, VehicleData.EngineStalled, stalled ? 1 : 0);
            data.Set(Channel.Vehicle, VehicleData.EngineRpm, (int)(rpm * 1000.0f));
            data.Set(Channel.Vehicle, VehicleData.EngineLoad, (int)(throttleUsed * 1000.0f));
            data.Set(Channel.Vehicle, VehicleData.EngineTorque, (int)(torque * 1000.0f));
            data.Set(Channel.Vehicle, VehicleData.EnginePower, (int)(power * 1000.0f));
            // The bus carries the engine's intake flow (the fuel with its air, in kg/h); the fuel tanks take the fuel
            // out of it with the air-fuel ratio.
            data.Set(Channel.Vehicle, VehicleData.EngineFuelRate, (int)(fuelRate * settings.airFuelRatio * 3.6f * 1000.0f));
        }
    }
}
