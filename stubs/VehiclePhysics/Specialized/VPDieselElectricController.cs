// Stand-in for Vehicle Physics Pro's VPDieselElectricController: a diesel-electric hauler (mining truck). Keeps its
// speed control settings (auto speed mode, cruise / retarder speeds, speed limits, brake switches) and makes the Engine
// block; the automatic mode input (InputData.AutomaticGear) is copied to the gearbox mode on the bus. Each physics step
// the wheel motors pull with the throttle in D (push back in R), up to their force and to the engine's power, within the
// speed limits and the auto speed mode (the engine runs at the throttle the motors are asked for); the retarder (brake
// input), the service brake (clutch input), the brake switches and the rolling resistance hold the truck back. The power the motors take loads the engine.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    public class VPDieselElectricController : VehicleBase
    {
        public enum AutoSpeedMode { Off, Retarder, Cruise }

        public Engine.Settings engine = new Engine.Settings();
        public float motorReductionRatio = 30.0f;

        public AutoSpeedMode autoSpeedMode = AutoSpeedMode.Off;
        public float autoRetarderSpeedKph = 20.0f;
        public float cruiseControlSpeedKph = 20.0f;

        public bool forwardSpeedLimit = false;
        public float forwardSpeedLimitKph = 60.0f;
        public float reverseSpeedLimitKph = 10.0f;

        public bool loadDumpBrakeSwitch = false;
        public bool parkingBrakeSwitch = false;

        /// <summary>Most pull (N) of the wheel motors.</summary>
        public float maxTractiveForce = 1.0e6f;
        /// <summary>Most holding force (N) of the electric retarder and of the service brakes.</summary>
        public float maxRetarderForce = 1.2e6f;
        public float maxBrakeForce = 2.0e6f;
        /// <summary>Part of the engine's power the wheel motors get.</summary>
        public float electricEfficiency = 0.85f;
        public float rollingResistance = 0.02f;
        public float maxSteerAngle = 35.0f;

        const float Gravity = 9.81f;

        Engine m_engine;

        protected override void OnInitialize()
        {
            m_engine = new Engine(engine);
            AddInternalObject(m_engine);
        }

        protected override void DoUpdateBlocks(float deltaTime)
        {
            int mode = data.Get(Channel.Input, InputData.AutomaticGear);
            data.Set(Channel.Vehicle, VehicleData.GearboxMode, mode);
            data.Set(Channel.Vehicle, VehicleData.GearboxShifting, 0);

            Rigidbody rb = cachedRigidbody;
            if (rb == null || rb.isKinematic)
            {
                base.DoUpdateBlocks(deltaTime);
                return;
            }

            float mass = TrainMass(rb);
            float v = speed;
            float kph = Mathf.Abs(v) * 3.6f;
            float direction = mode == (int)Gearbox.AutomaticGear.D ? 1.0f : mode == (int)Gearbox.AutomaticGear.R ? -1.0f : 0.0f;
            float throttle = Mathf.Clamp01(data.Get(Channel.Input, InputData.Throttle) / 10000.0f);
            float retarder = Mathf.Clamp01(data.Get(Channel.Input, InputData.Brake) / 10000.0f);

            if (autoSpeedMode == AutoSpeedMode.Cruise && direction > 0.0f)
                throttle = Mathf.Max(throttle, Mathf.Clamp01(cruiseControlSpeedKph - kph));
            if (autoSpeedMode == AutoSpeedMode.Retarder && kph > autoRetarderSpeedKph)
                retarder = Mathf.Max(retarder, Mathf.Clamp01((kph - autoRetarderSpeedKph) * 0.2f));
            float limit = direction > 0.0f ? (forwardSpeedLimit ? forwardSpeedLimitKph : float.MaxValue) : reverseSpeedLimitKph;
            if (kph >= limit)
            {
                throttle = 0.0f;
                retarder = Mathf.Max(retarder, Mathf.Clamp01((kph - limit) * 0.2f));
            }

            // The engine runs at the throttle that the pedal or the auto speed mode asks of the wheel motors.
            m_engine.ReadKey(data);
            m_engine.Turn(m_engine.Torque(throttle), deltaTime);
            m_engine.Publish(data);

            // The wheel motors pull with the throttle, up to their force and to the power the engine gives them.
            float power = m_engine.working ? m_engine.settings.peakRpmTorque * m_engine.angularVelocity * electricEfficiency : 0.0f;
            float force = direction * throttle * Mathf.Min(maxTractiveForce, power / Mathf.Max(Mathf.Abs(v), 1.0f));
            float newSpeed = v + force / mass * deltaTime;

            float serviceBrake = Mathf.Clamp01(data.Get(Channel.Input, InputData.Clutch) / 10000.0f);
            if (parkingBrakeSwitch || loadDumpBrakeSwitch || mode == (int)Gearbox.AutomaticGear.P) serviceBrake = 1.0f;
            float holdForce = retarder * maxRetarderForce + serviceBrake * maxBrakeForce + rollingResistance * mass * Gravity;
            newSpeed = Hold(newSpeed, holdForce / mass, deltaTime);

            float steer = Mathf.Clamp(data.Get(Channel.Input, InputData.Steering) / 10000.0f, -1.0f, 1.0f);
            float wheelbase = Wheelbase();
            MoveAlongForward(rb, newSpeed, wheelbase > 0.0f ? newSpeed * Mathf.Tan(steer * maxSteerAngle * Mathf.Deg2Rad) / wheelbase : 0.0f);

            // The power the motors take loads the engine.
            float omega = Mathf.Max(m_engine.angularVelocity, 1.0f);
            m_engine.angularVelocity = Mathf.Max(0.0f, m_engine.angularVelocity - Mathf.Abs(force * newSpeed) / omega / Mathf.Max(m_engine.settings.inertia, 0.01f) * deltaTime);
            data.Set(Channel.Vehicle, VehicleData.Speed, (int)(speed * 1000.0f));
        }
    }
}
