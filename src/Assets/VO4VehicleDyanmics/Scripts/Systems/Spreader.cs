using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The container spreader piece of a reach stacker: the factory places it on the vehicle and the animation
    /// follows its moving transform. Each physics step the lift and tilt commands (-1..1) move the spreader at their
    /// speeds, within their limits from where it rests at start.
    /// </summary>
    public class Spreader : MonoBehaviour, ISpreader
    {
        [SerializeField]
        private Transform spreader;

        [Header("Speeds (m/s, degrees/s) and limits (m, degrees) from the rest position")]
        public float liftSpeed = 0.4f;
        public float tiltSpeed = 3f;
        public float maxLift = 4f;
        public float minTilt = -6f;
        public float maxTilt = 10f;

        private float liftInput, tiltInput, lift, tilt;
        private Vector3 restPosition;
        private Quaternion restRotation;

        private void Awake()
        {
            restPosition = GetSpreader().localPosition;
            restRotation = GetSpreader().localRotation;
        }

        private void FixedUpdate()
        {
            lift = Mathf.Clamp(lift + liftInput * liftSpeed * Time.fixedDeltaTime, 0f, maxLift);
            tilt = Mathf.Clamp(tilt + tiltInput * tiltSpeed * Time.fixedDeltaTime, minTilt, maxTilt);
            GetSpreader().localPosition = restPosition + Vector3.up * lift;
            GetSpreader().localRotation = restRotation * Quaternion.Euler(tilt, 0f, 0f);
        }

        public Transform GetSpreader()
        {
            return spreader != null ? spreader : transform;
        }

        public void SetLiftInput(float input)
        {
            liftInput = Mathf.Clamp(input, -1f, 1f);
        }

        public void SetTiltInput(float input)
        {
            tiltInput = Mathf.Clamp(input, -1f, 1f);
        }
    }
}
