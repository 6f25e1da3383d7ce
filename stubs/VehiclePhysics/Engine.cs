// Stand-in for Vehicle Physics Pro's Engine block: keeps the engine settings and turns the ignition key input into the
// engine state on the data bus (working, starting, rpm, fuel rate). No torque model.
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
            /// <summary>Fuel rate (g/s) at idle and at full throttle.</summary>
            public float idleFuelRate = 0.3f;
            public float fullThrottleFuelRate = 12.0f;
        }

        [System.Serializable]
        public class ClutchSettings
        {
            public ClutchType type = ClutchType.DiskFriction;
        }

        public Settings settings;
        public ClutchSettings clutchSettings;

        /// <summary>Minimum rpm the engine keeps while working (e.g. fast idle of a hydraulic machine).</summary>
        public float idleRpmOverride;

        public bool working { get; private set; }
        public float rpm { get; private set; }
        public float fuelRate { get; private set; }

        public Engine(Settings settings, ClutchSettings clutchSettings = null)
        {
            this.settings = settings ?? new Settings();
            this.clutchSettings = clutchSettings ?? new ClutchSettings();
        }

        public override void Update(DataBus data, float deltaTime)
        {
            int key = data.Get(Channel.Input, InputData.Key);
            bool starting = key > 0 && !working;
            if (key > 0) working = true;
            else if (key < 0) working = false;

            float throttle = Mathf.Clamp01(data.Get(Channel.Input, InputData.Throttle) / 10000.0f);
            float idle = Mathf.Max(settings.idleRpm, idleRpmOverride);
            rpm = working ? Mathf.Lerp(idle, Mathf.Max(idle, settings.maxRpm), throttle) : 0.0f;
            fuelRate = working ? Mathf.Lerp(settings.idleFuelRate, settings.fullThrottleFuelRate, throttle) : 0.0f;

            data.Set(Channel.Vehicle, VehicleData.EngineWorking, working ? 1 : 0);
            data.Set(Channel.Vehicle, VehicleData.EngineStarting, starting ? 1 : 0);
            data.Set(Channel.Vehicle, VehicleData.EngineStalled, 0);
            data.Set(Channel.Vehicle, VehicleData.EngineRpm, (int)(rpm * 1000.0f));
            data.Set(Channel.Vehicle, VehicleData.EngineFuelRate, (int)(fuelRate * 1000.0f));
        }
    }
}
