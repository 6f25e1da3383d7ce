using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// The sensors of a vehicle (accelerometer, rotation, odometer, self-aligning torque), sampled each physics step once
    /// the vehicle is set, and the readings other systems take from them (motion platform, force feedback, sounds,
    /// infractions), most of them normalized.
    /// </summary>
    public class SensorController : MonoBehaviour, ISensorController, IVehicleReliant
    {
        const float DefaultMaxSpeedInKmPerHour = 120f;
        const float StableVerticalSpeed = 0.05f;
        const float StableTime = 0.5f;
        const float AbsBrakeThreshold = 0.5f;
        const float AbsMinSpeed = 2f;
        const float AbsSlipThreshold = 0.15f;
        const float AbsPulseFrequency = 12f;
        const float IdleEngineVibration = 0.2f;
        const float MovingSpeed = 0.1f;

        [SerializeField]
        private Accelerometer accelerometer = new Accelerometer();
        [SerializeField]
        private Rotation rotation = new Rotation();
        [SerializeField]
        private Odometer odometer = new Odometer();
        [SerializeField]
        private SelftAlignmentTorque selfAlignmentTorque = new SelftAlignmentTorque();

        private Vehicle vehicle;
        private VehicleBase vehicleBase;
        private ISensor[] sensors;
        private float maxSpeedInKmPerHour;
        private float stableTime;
        private float absTime;

        public Vector3 AccelerationNormalized { get; private set; }

        public Vector3 RotationNormalized { get; private set; }

        public Vector3 RotationRaw { get; private set; }

        public float SpeedNormalized { get; private set; }

        public float SpeedInKmPerHour { get; private set; }

        public float EngineVibrationNormalized { get; private set; }

        public float GroundVibrationNormalized { get; private set; }

        public float AbsVibrationNormalized { get; private set; }

        public float SelfAlignmentTorqueNormalized { get; private set; }

        public bool IsSuspensionStable { get; private set; }

        public float TravelledKilometers { get { return odometer.kilometers; } }

        public float OdometerKilometers { get { return odometer.distanceRecorder; } }

        public float TravelTimeInSeconds { get; private set; }

        public void SetVehicle(Vehicle v)
        {
            vehicle = v;
            vehicleBase = v.VehicleBase;

            accelerometer.SetVehiclePhysics(vehicleBase);
            rotation.SetVehiclePhysics(vehicleBase);
            odometer.SetVehiclePhysics(vehicleBase);
            selfAlignmentTorque.SetVehiclePhysics(vehicleBase);
            sensors = new ISensor[] { accelerometer, rotation, odometer, selfAlignmentTorque };

            maxSpeedInKmPerHour = v.MaxSpeedInKilometersPerHour();
            if (maxSpeedInKmPerHour <= 0f) maxSpeedInKmPerHour = DefaultMaxSpeedInKmPerHour;

            stableTime = 0f;
            IsSuspensionStable = false;
            TravelTimeInSeconds = 0f;
        }

        private void FixedUpdate()
        {
            if (sensors == null || vehicleBase == null) return;

            foreach (ISensor sensor in sensors)
                sensor.Sample();

            AccelerationNormalized = accelerometer.localAccelerationNormalized;
            RotationRaw = rotation.rotationRaw;
            RotationNormalized = rotation.rotationNormalized;
            SelfAlignmentTorqueNormalized = Mathf.Clamp(selfAlignmentTorque.normalizedSelfAlignment, -1f, 1f);

            float speed = Utils.SpeedInMeterPerSecond(vehicleBase);
            SpeedInKmPerHour = Mathf.Abs(speed) * 3.6f;
            SpeedNormalized = Mathf.Clamp01(SpeedInKmPerHour / maxSpeedInKmPerHour);
            if (Mathf.Abs(speed) > MovingSpeed) TravelTimeInSeconds += Time.deltaTime;

            EngineVibrationNormalized = SampleEngineVibration();
            GroundVibrationNormalized = SampleGroundVibration();
            AbsVibrationNormalized = SampleAbsVibration(speed);
            SampleSuspensionStability();
        }

        private float SampleEngineVibration()
        {
            IEngine engine = vehicle.GetInteriorComponent<IEngine>();
            if (engine == null || !engine.IsWorking() || engine.MaxRpm <= 0f) return 0f;

            float rpmRatio = Mathf.Clamp01(engine.Rpm() / engine.MaxRpm);
            return Mathf.Lerp(IdleEngineVibration, 1f, rpmRatio);
        }

        private float SampleGroundVibration()
        {
            // Bumps reach the body as vertical acceleration; rough ground (drag) shakes it more the faster it goes.
            float bumps = Mathf.Abs(accelerometer.localAccelerationNormalized.y);

            float roughness = 0f;
            int grounded = 0;
            foreach (VehicleBase.WheelState ws in vehicleBase.wheelState)
            {
                if (!ws.grounded) continue;
                grounded++;
                if (ws.groundMaterial != null) roughness += Mathf.Clamp01(ws.groundMaterial.drag);
            }
            if (grounded > 0) roughness /= grounded;

            return Mathf.Clamp01(bumps + roughness * SpeedNormalized);
        }

        private float SampleAbsVibration(float speed)
        {
            IAids aids = vehicle.GetInteriorComponent<IAids>();
            IVehicleInput input = vehicle.GetInteriorComponent<IVehicleInput>();
            bool absActing = aids != null && aids.IsAbsActive && input != null
                && input.FrontBrake() > AbsBrakeThreshold && Mathf.Abs(speed) > AbsMinSpeed && AnyWheelLocking();

            if (!absActing)
            {
                absTime = 0f;
                return 0f;
            }

            // The ABS releases and applies the brakes in pulses the driver feels on the pedal.
            absTime += Time.deltaTime;
            return 0.5f + 0.5f * Mathf.Sin(absTime * AbsPulseFrequency * 2f * Mathf.PI);
        }

        private bool AnyWheelLocking()
        {
            foreach (VehicleBase.WheelState ws in vehicleBase.wheelState)
            {
                if (ws.grounded && Mathf.Abs(ws.tireSlip.y) > AbsSlipThreshold) return true;
            }
            return false;
        }

        private void SampleSuspensionStability()
        {
            if (IsSuspensionStable) return;

            Rigidbody rb = vehicleBase.cachedRigidbody;
            float verticalSpeed = rb != null ? Mathf.Abs(rb.velocity.y) : 0f;

            stableTime = verticalSpeed < StableVerticalSpeed ? stableTime + Time.deltaTime : 0f;
            IsSuspensionStable = stableTime >= StableTime;
        }
    }
}
