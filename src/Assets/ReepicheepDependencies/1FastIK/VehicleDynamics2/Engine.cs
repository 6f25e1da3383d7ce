using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The engine of a Vehicle Physics Pro vehicle. Its state (working, stalled, rpm, fuel rate) is read from the vehicle
    /// channel of the data bus; its limits from the VPP Engine block. The fuel that reaches it can be cut (empty tank,
    /// blocked ignition): without fuel the engine stops and cannot be started. Update() must be called each frame.
    /// </summary>
    public class Engine : IEngine, IVehiclePhysicsReliant, IInternalObjectReliant
    {
        const float StallRpmRatio = 0.5f;

        private VehicleBase vehicle;
        private VehiclePhysics.Engine engine;

        private float fuelRatio = 1f;
        private bool isFuelFlowBlocked;
        private bool isStalled;

        public float MinRpm { get { return engine != null ? engine.settings.idleRpm : 0f; } }

        public float MaxRpm { get { return engine != null ? engine.settings.maxRpm : 0f; } }

        public bool CanStall { get; set; }

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicle = vehicleBase;
            fuelRatio = 1f;
            isFuelFlowBlocked = false;
            isStalled = false;
            GetInternalObject();
        }

        public void GetInternalObject()
        {
            engine = vehicle.GetInternalObject(typeof(VehiclePhysics.Engine)) as VehiclePhysics.Engine;
        }

        public bool IsWorking()
        {
            return vehicle != null && Utils.IsEngineWorking(vehicle);
        }

        public bool IsStalled()
        {
            return isStalled || (vehicle != null && vehicle.data.Get(Channel.Vehicle, VehicleData.EngineStalled) != 0);
        }

        public float Rpm()
        {
            if (vehicle == null) return 0f;
            return vehicle.data.Get(Channel.Vehicle, VehicleData.EngineRpm) / 1000f;
        }

        /// <summary>Power in kW the engine gives now.</summary>
        public float Power()
        {
            if (vehicle == null) return 0f;
            return vehicle.data.Get(Channel.Vehicle, VehicleData.EnginePower) / 1000f;
        }

        /// <summary>Torque in Nm the engine gives now.</summary>
        public float Torque()
        {
            if (vehicle == null) return 0f;
            return vehicle.data.Get(Channel.Vehicle, VehicleData.EngineTorque) / 1000f;
        }

        /// <summary>Fuel burnt now in g/s: the engine's intake flow on the bus (kg/h) less its air; none when no fuel
        /// reaches the engine.</summary>
        public float GetEngineFuelRate()
        {
            if (vehicle == null || engine == null) return 0f;
            return Utils.GetEngineFuelRate(vehicle) / (3.6f * engine.settings.airFuelRatio) * (isFuelFlowBlocked ? 0f : fuelRatio);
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

            int key = vehicle.data.Get(Channel.Input, InputData.Key);
            if (key > 0) isStalled = false;

            bool hasFuel = !isFuelFlowBlocked && fuelRatio > 0f;
            if (!hasFuel && key >= 0)
            {
                // No fuel reaches the engine: it stops (or does not start) whatever the key says.
                vehicle.data.Set(Channel.Input, InputData.Key, (int)IgnitionState.Off);
                return;
            }

            if (CanStall && IsWorking() && key <= 0 && engine != null && Rpm() < engine.settings.idleRpm * StallRpmRatio)
            {
                // Dragged below its idle speed (clutch released in gear): the engine stalls.
                isStalled = true;
                vehicle.data.Set(Channel.Input, InputData.Key, (int)IgnitionState.Off);
            }
        }
    }
}
