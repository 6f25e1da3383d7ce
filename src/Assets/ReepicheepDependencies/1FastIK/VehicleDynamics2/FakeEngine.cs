using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// Engine of a vehicle whose physics has no engine model (tracked machines). It follows the ignition: the key held at
    /// start for the cranking time starts it, the key at off stops it, and so does running out of fuel. While it works
    /// its rpm goes from idle towards the maximum with the throttle. Update() must be called each frame.
    /// </summary>
    public class FakeEngine : IEngine, IVehicleReliant
    {
        const float IdleRpm = 800f;
        const float TopRpm = 2200f;
        const float RpmResponse = 2f;
        const float MaxPowerKW = 120f;
        const float IdleFuelRate = 0.5f;
        const float FullFuelRate = 8f;

        private readonly float crankingTime;

        private VehicleBase vehicle;
        private IIgnitionController ignition;
        private bool working;
        private float crankedTime;
        private float rpm;
        private float fuelRatio = 1f;
        private bool isFuelFlowBlocked;

        /// <param name="crankingTime">Seconds the key must be held at start for the engine to start.</param>
        public FakeEngine(float crankingTime)
        {
            this.crankingTime = crankingTime;
        }

        public float MinRpm => IdleRpm;

        public float MaxRpm => TopRpm;

        public bool CanStall { get; set; }

        public void SetVehicle(Vehicle v)
        {
            vehicle = v.VehicleBase;
            ignition = v.GetInteriorComponent<IIgnitionController>();
            working = false;
            crankedTime = 0f;
            rpm = 0f;
        }

        public bool IsWorking() => working;

        public bool IsStalled() => false;

        public float Rpm() => rpm;

        public float Power()
        {
            if (!working) return 0f;
            return MaxPowerKW * Mathf.InverseLerp(0f, TopRpm, rpm) * Throttle();
        }

        public float Torque()
        {
            float angularSpeed = rpm * 2f * Mathf.PI / 60f;
            return angularSpeed < 1f ? 0f : Power() * 1000f / angularSpeed;
        }

        public float GetEngineFuelRate()
        {
            if (!working) return 0f;
            return Mathf.Lerp(IdleFuelRate, FullFuelRate, Throttle()) * fuelRatio;
        }

        public void SetFuelRatio(float ratio)
        {
            fuelRatio = Mathf.Clamp01(ratio);
        }

        public void BlockFuelFlow(bool isBlocked)
        {
            isFuelFlowBlocked = isBlocked;
        }

        public void Update()
        {
            if (vehicle == null) return;

            IgnitionState status = ignition != null ? ignition.Status : IgnitionState.Off;
            bool hasFuel = !isFuelFlowBlocked && fuelRatio > 0f;

            if (status == IgnitionState.Off || !hasFuel)
            {
                working = false;
                crankedTime = 0f;
            }
            else if (!working && status == IgnitionState.Ignite)
            {
                crankedTime += Time.deltaTime;
                if (crankedTime >= crankingTime) working = true;
            }
            else if (status != IgnitionState.Ignite)
            {
                crankedTime = 0f;
            }

            float targetRpm = working ? Mathf.Lerp(IdleRpm, TopRpm, Throttle()) : 0f;
            rpm = Mathf.MoveTowards(rpm, targetRpm, (TopRpm - IdleRpm) * RpmResponse * Time.deltaTime);
        }

        /// <summary>The vehicle was placed again: the engine keeps its state, settled at its idle.</summary>
        public void Reposition()
        {
            crankedTime = 0f;
            rpm = working ? IdleRpm : 0f;
        }

        private float Throttle()
        {
            return Mathf.Clamp01(vehicle.data.Get(Channel.Input, InputData.Throttle) / 10000f);
        }
    }
}
