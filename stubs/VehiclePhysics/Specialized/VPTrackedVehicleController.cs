// Stand-in for Vehicle Physics Pro's VPTrackedVehicleController: a tracked vehicle driven by a left and a right track
// input (-1 .. 1). Makes the Engine block. Each physics step the engine runs with the throttle of the bus and the tracks
// move towards their input times the track speed, at the tracks' acceleration; the brake input stops them. The vehicle
// goes forward at the mean of the two tracks and turns by their difference over the distance between them; the power
// the tracks take loads the engine while it works.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    public class VPTrackedVehicleController : VehicleBase
    {
        public Engine.Settings engine = new Engine.Settings();

        [Range(-1, 1)] public float leftTrackInput = 0.0f;
        [Range(-1, 1)] public float rightTrackInput = 0.0f;

        /// <summary>Speed (m/s) of a track at full input.</summary>
        public float maxTrackSpeed = 3.0f;
        /// <summary>Distance (m) between the middles of the two tracks.</summary>
        public float trackWidth = 2.5f;
        /// <summary>How fast (m/s2) a track reaches the speed asked for.</summary>
        public float trackAcceleration = 1.5f;
        /// <summary>Rolling resistance of the tracks (force per weight).</summary>
        public float rollingResistance = 0.05f;

        protected Engine engineBlock { get; private set; }

        float m_leftTrackSpeed;
        float m_rightTrackSpeed;

        protected override void OnInitialize()
        {
            engineBlock = new Engine(engine);
            AddInternalObject(engineBlock);
        }

        /// <summary>Speed (m/s) of a track at full input now.</summary>
        protected virtual float TrackSpeed()
        {
            return maxTrackSpeed;
        }

        protected override void DoUpdateBlocks(float deltaTime)
        {
            foreach (Block block in new[] { GetInternalObject(typeof(Gearbox)) as Block, GetInternalObject(typeof(EnergyProvider)) as Block })
                if (block != null) block.Update(data, deltaTime);

            engineBlock.ReadKey(data);
            float engineTorque = engineBlock.Torque(Engine.Throttle(data));

            Rigidbody rb = cachedRigidbody;
            float power = 0.0f;
            if (rb != null && !rb.isKinematic)
            {
                bool drive = data.Get(Channel.Input, InputData.Brake) < 5000;
                float trackSpeed = TrackSpeed();
                float step = trackAcceleration * deltaTime;
                float oldSpeed = (m_leftTrackSpeed + m_rightTrackSpeed) * 0.5f;
                m_leftTrackSpeed = Mathf.MoveTowards(m_leftTrackSpeed, drive ? Mathf.Clamp(leftTrackInput, -1.0f, 1.0f) * trackSpeed : 0.0f, step);
                m_rightTrackSpeed = Mathf.MoveTowards(m_rightTrackSpeed, drive ? Mathf.Clamp(rightTrackInput, -1.0f, 1.0f) * trackSpeed : 0.0f, step);
                float newSpeed = (m_leftTrackSpeed + m_rightTrackSpeed) * 0.5f;
                MoveAlongForward(rb, newSpeed, (m_leftTrackSpeed - m_rightTrackSpeed) / Mathf.Max(trackWidth, 0.1f));

                float mass = TrainMass(rb);
                float force = mass * (newSpeed - oldSpeed) / deltaTime + rollingResistance * mass * 9.81f * Mathf.Sign(newSpeed);
                power = Mathf.Abs(force * newSpeed) + rollingResistance * mass * 9.81f * Mathf.Abs(m_leftTrackSpeed - m_rightTrackSpeed) * 0.5f;
                foreach (WheelState ws in wheelState)
                    ws.angularVelocity = (transform.InverseTransformPoint(ws.wheelCol.transform.position).x < 0.0f ? m_leftTrackSpeed : m_rightTrackSpeed) / Mathf.Max(ws.wheelCol.radius, 0.05f);
            }

            float omega = Mathf.Max(engineBlock.angularVelocity, 1.0f);
            engineBlock.Turn(engineTorque - (engineBlock.working ? power / omega : 0.0f), deltaTime);
            engineBlock.Publish(data);
            data.Set(Channel.Vehicle, VehicleData.Speed, (int)(speed * 1000.0f));
        }
    }
}
