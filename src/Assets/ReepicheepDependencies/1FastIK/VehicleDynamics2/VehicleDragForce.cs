using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    /// <summary>
    /// Pushes the vehicle with the air it moves through: drag = ½·ρ·Cd·A·|v|·v, v being the air speed relative to
    /// the vehicle, so the exercise's wind (from the environment service) pushes it too.
    /// </summary>
    public class VehicleDragForce : MonoBehaviour, IDragForce, IVehicleReliant
    {
        [SerializeField] private float airDensity = 1.225f;
        [SerializeField] private float dragCoefficient = 0.6f;
        [Tooltip("Frontal area, m².")]
        [SerializeField] private float frontalArea = 4f;

        [Tooltip("Wind speed (m/s) of each wind intensity of the exercise.")]
        [SerializeField] private float lowWindSpeed = 5f;
        [SerializeField] private float moderateWindSpeed = 10f;
        [SerializeField] private float highWindSpeed = 17f;

        private Rigidbody body;
        private IEnvironmentService environmentService;

        public Vector3 Wind { get; private set; }

        public float WindIntensity => Wind.magnitude;

        public Vector3 Force { get; private set; }

        [Inject]
        private void Construct([InjectOptional] IEnvironmentService environment)
        {
            environmentService = environment;
            if (environmentService != null) environmentService.OnWindConfiguration += SetWind;
        }

        public void SetVehicle(Vehicle v)
        {
            body = v.VehicleBase.GetComponent<Rigidbody>();
        }

        /// <summary>Wind blowing from the given direction (north = +z) at the speed of the given intensity.</summary>
        public void SetWind(EnvironmentParams.TIntensity intensity, EnvironmentParams.TDirection direction)
        {
            Wind = FromDirection(direction) * SpeedOf(intensity);
        }

        private float SpeedOf(EnvironmentParams.TIntensity intensity)
        {
            switch (intensity)
            {
                case EnvironmentParams.TIntensity.LOW: return lowWindSpeed;
                case EnvironmentParams.TIntensity.MODERATE: return moderateWindSpeed;
                case EnvironmentParams.TIntensity.HIGH: return highWindSpeed;
                default: return 0f;
            }
        }

        /// <summary>Where a wind coming from that direction blows to.</summary>
        private static Vector3 FromDirection(EnvironmentParams.TDirection direction)
        {
            switch (direction)
            {
                case EnvironmentParams.TDirection.NORTH: return Vector3.back;
                case EnvironmentParams.TDirection.SOUTH: return Vector3.forward;
                case EnvironmentParams.TDirection.EAST: return Vector3.left;
                case EnvironmentParams.TDirection.WEST: return Vector3.right;
                default: return Vector3.zero;
            }
        }

        private void FixedUpdate()
        {
            if (body == null || body.isKinematic)
            {
                Force = Vector3.zero;
                return;
            }

            Vector3 air = Wind - body.velocity;
            Force = 0.5f * airDensity * dragCoefficient * frontalArea * air.magnitude * air;
            body.AddForce(Force);
        }

        private void OnDestroy()
        {
            if (environmentService != null) environmentService.OnWindConfiguration -= SetWind;
        }
    }
}
