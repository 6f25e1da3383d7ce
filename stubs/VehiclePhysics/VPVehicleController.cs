// Stand-in for Vehicle Physics Pro's VPVehicleController: the standard wheeled vehicle. Keeps its drivetrain settings
// (engine, clutch, gearbox, retarder, differential, torque splitter, tires, speed control, brakes, steer angle) and, when
// enabled, makes the Engine, Gearbox, Retarder and Differential blocks over them (so changes to these settings reach
// the blocks). Each physics step it does the plain longitudinal work: the engine torque goes through the clutch (a
// disk that slips up to its torque, or a torque converter) and the engaged gear and final drive to the wheels; the
// brakes, the handbrake, the retarder (through the final drive) and the rolling resistance hold it back; the result is the speed along the vehicle's forward
// axis, which it gives the rigidbody (pulling the mass of the bodies jointed to it too), turning it as the steered
// front wheels say (no tire or suspension model: each wheel's longitudinal tire force is its share of the drive force).
// A grounded wheel whose brake holds more than its tire can grip (the friction peak on its share of the vehicle's
// weight) locks: it stops turning while the ground goes by, which is its longitudinal slip (wheel speed less ground speed).
using UnityEngine;

namespace VehiclePhysics
{
    public class VPVehicleController : VehicleBase
    {
        public Engine.Settings engine = new Engine.Settings();
        public Engine.ClutchSettings clutch = new Engine.ClutchSettings();
        public Gearbox.Settings gearbox = new Gearbox.Settings();
        public Retarder.Settings retarder = new Retarder.Settings();
        public Differential.Settings differential = new Differential.Settings();
        public TorqueSplitter.Settings torqueSplitter = new TorqueSplitter.Settings();
        public TireFriction tireFriction = new TireFriction();
        public SpeedControl.Settings speedControl = new SpeedControl.Settings();
        public Brakes.Settings brakes = new Brakes.Settings();
        /// <summary>Steer angle (degrees) of the front wheels at full steering input.</summary>
        public float maxSteerAngle = 35.0f;

        const float Gravity = 9.81f;
        /// <summary>Slip (rad/s) under which a disk clutch that can hold the torque locks.</summary>
        const float LockSlip = 2.0f;

        Engine m_engine;
        Gearbox m_gearbox;
        Retarder m_retarder;
        Differential m_differential;

        protected override void OnInitialize()
        {
            m_engine = new Engine(engine, clutch);
            m_gearbox = new Gearbox(gearbox);
            m_retarder = new Retarder(retarder);
            m_differential = new Differential(differential);
            AddInternalObject(m_engine);
            AddInternalObject(m_gearbox);
            AddInternalObject(m_retarder);
            AddInternalObject(m_differential);
        }

        protected override void DoUpdateBlocks(float deltaTime)
        {
            m_gearbox.Update(data, deltaTime);
            m_engine.ReadKey(data);

            Rigidbody rb = cachedRigidbody;
            bool free = rb != null && !rb.isKinematic;
            float mass = rb != null ? TrainMass(rb) : 1000.0f;
            float v = speed;
            float radius = WheelRadius();

            float throttle = Engine.Throttle(data);
            if (speedControl.speedLimiter && v >= speedControl.speedLimit) throttle = 0.0f;
            float engineTorque = m_engine.Torque(throttle);

            // Engine torque to force at the wheels, through the engaged gear and the final drive.
            float ratio = m_gearbox.GearRatio() * differential.gearRatio;
            float k = ratio / radius;
            float ie = Mathf.Max(engine.inertia, 0.01f);
            float omega = m_engine.angularVelocity;
            float omegaDrivetrain = v * k;

            // Brakes, handbrake and rolling resistance hold the vehicle back, down to standstill.
            float brake = Mathf.Clamp01(data.Get(Channel.Input, InputData.Brake) / 10000.0f);
            float handbrake = Mathf.Clamp01(data.Get(Channel.Input, InputData.Handbrake) / 10000.0f);
            float brakeTorque = brake * brakes.maxBrakeTorque;
            int wheels = Mathf.Max(wheelCount, 1);
            // A wheel may have been given more brake torque since the last step (e.g. a parking brake).
            float wheelBrakeTorque = wheelState.Length == 0 ? brakeTorque : 0.0f;
            foreach (WheelState ws in wheelState)
                wheelBrakeTorque += Mathf.Max(ws.brakeTorque, brakeTorque);
            float holdForce = (wheelBrakeTorque + handbrake * brakes.handbrakeTorque * Mathf.Max(wheels / 2, 1)) / radius
                + m_retarder.Torque(data) * differential.gearRatio / radius + brakes.rollingResistance * mass * Gravity;

            float force = 0.0f;
            float newSpeed = v;
            bool coupled = ratio != 0.0f && free;
            if (!coupled)
            {
                m_engine.Turn(engineTorque, deltaTime);
                newSpeed = Hold(v, holdForce / mass, deltaTime);
            }
            else if (clutch.type == Engine.ClutchType.DiskFriction)
            {
                float engagement = 1.0f - Mathf.Clamp01(data.Get(Channel.Input, InputData.Clutch) / 10000.0f);
                float capacity = engagement * clutch.maxTorqueTransfer;
                float slip = omega - omegaDrivetrain;

                // Locked, the engine turns with the wheels and its inertia adds to the vehicle's.
                float lockedMass = mass + ie * k * k;
                float lockedSpeed = Hold(v + engineTorque * k / lockedMass * deltaTime, holdForce / lockedMass, deltaTime);
                float lockedClutchTorque = engineTorque - ie * (lockedSpeed - v) / deltaTime * k;
                if (Mathf.Abs(slip) < LockSlip && Mathf.Abs(lockedClutchTorque) <= capacity)
                {
                    force = lockedClutchTorque * k;
                    newSpeed = lockedSpeed;
                    m_engine.angularVelocity = Mathf.Max(0.0f, newSpeed * k);
                }
                else
                {
                    float clutchTorque = capacity * Mathf.Sign(slip);
                    force = clutchTorque * k;
                    newSpeed = Hold(v + force / mass * deltaTime, holdForce / mass, deltaTime);
                    m_engine.Turn(engineTorque - clutchTorque, deltaTime);
                    // The slip went through zero: the clutch grips.
                    if (Mathf.Sign(m_engine.angularVelocity - newSpeed * k) != Mathf.Sign(slip))
                        m_engine.angularVelocity = Mathf.Max(0.0f, newSpeed * k);
                }
            }
            else
            {
                // Torque converter / fluid coupling: the torque grows with the square of the engine speed and falls as
                // the drivetrain catches up with the engine (the engine gives its peak torque at the stall speed).
                float stall = Mathf.Max(0.55f * engine.maxRpm * 2.0f * Mathf.PI / 60.0f, 1.0f);
                float speedRatio = omega > 1.0f ? Mathf.Clamp(omegaDrivetrain / omega, -1.0f, 2.0f) : 1.0f;
                float converterTorque = Mathf.Clamp(engine.peakRpmTorque * (omega / stall) * (omega / stall) * (1.0f - speedRatio),
                    -engine.peakRpmTorque, engine.peakRpmTorque);
                force = converterTorque * k;
                m_engine.Turn(engineTorque - converterTorque, deltaTime);
                newSpeed = Hold(v + force / mass * deltaTime, holdForce / mass, deltaTime);
            }

            if (free)
            {
                Move(rb, newSpeed, deltaTime);
                float grip = tireFriction.settings.peak.y * rb.mass * Gravity / wheels;
                foreach (WheelState ws in wheelState)
                {
                    bool locked = ws.grounded && newSpeed != 0.0f && Mathf.Max(ws.brakeTorque, brakeTorque) / radius > grip;
                    float wheelSpeed = locked ? 0.0f : newSpeed;
                    ws.tireSlip = new Vector2(0.0f, wheelSpeed - newSpeed);
                    ws.combinedTireSlip = ws.tireSlip.magnitude;
                    ws.brakeTorque = brakeTorque;
                    ws.driveTorque = force * radius / wheels;
                    ws.tireForce = new Vector2(0.0f, force / wheels);
                }
            }

            m_engine.Publish(data);
            m_gearbox.AutoShift(data, Mathf.Abs(speed * k) * 60.0f / (2.0f * Mathf.PI), engine);
            data.Set(Channel.Vehicle, VehicleData.Speed, (int)(speed * 1000.0f));
        }

        /// <summary>Gives the rigidbody the speed along the forward axis, turning it as the front wheels are steered
        /// (the steering input turns them up to the max steer angle).</summary>
        void Move(Rigidbody rb, float newSpeed, float deltaTime)
        {
            float steer = Mathf.Clamp(data.Get(Channel.Input, InputData.Steering) / 10000.0f, -1.0f, 1.0f);
            float angle = steer * maxSteerAngle;
            int front = GetWheelIndex(0);
            foreach (WheelState ws in wheelState)
            {
                if (ws.wheelCol != null && front >= 0 && Mathf.Abs(transform.InverseTransformPoint(ws.wheelCol.transform.position).z - transform.InverseTransformPoint(wheelState[front].wheelCol.transform.position).z) < 0.1f)
                    ws.wheelCol.steerAngle = angle;
            }

            MoveAlongForward(rb, newSpeed, YawRate(rb, newSpeed, angle));
        }

        /// <summary>How fast (rad/s) the vehicle turns at the speed with its front wheels at the steer angle.</summary>
        protected virtual float YawRate(Rigidbody rb, float forwardSpeed, float steerAngle)
        {
            float wheelbase = Wheelbase();
            return wheelbase > 0.0f ? forwardSpeed * Mathf.Tan(steerAngle * Mathf.Deg2Rad) / wheelbase : 0.0f;
        }
    }
}
