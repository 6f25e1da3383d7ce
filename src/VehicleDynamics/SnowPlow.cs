using System;
using TellaDor.Services;
using UnityEngine;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics
{
    /// <summary>
    /// The snow plow of a snow removal vehicle: two blades (left and right) that turn with their own inputs, lifted
    /// together by a hydraulic arm, or left floating on the ground; and the salt spreader. Each frame it moves the arm,
    /// updates the blades with the snow above them (in a scene, the snow that the environment has where the plough is) and
    /// the vehicle speed, and updates the spreader.
    /// </summary>
    public class SnowPlow : MonoBehaviour, ISnowPlow, IVehiclePhysicsReliant
    {
        [SerializeField]
        SnowPlowType type = SnowPlowType.Plow;
        [SerializeField]
        Blade leftBlade;
        [SerializeField]
        Blade rightBlade;
        [SerializeField]
        SaltSpreader saltSpreader = new SaltSpreader();

        [SerializeField, Tooltip("Lowest and highest lift of the blades, metres")]
        Vector2 liftLimits = new Vector2(0f, 0.5f);
        [SerializeField, Tooltip("Lift speed of the arm at full input, metres per second")]
        float maxLiftSpeed = 0.25f;
        [SerializeField, Range(0, 1)]
        float initialTurnPercentage = 0.5f;

        [InjectOptional]
        IPhysicEnvironmentService physicEnvironment;

        VehicleBase vehicleBase;
        float liftInput;
        float snowHeight;
        bool hydraulicFailure;

        public SnowPlowType Type { get { return type; } }

        public IBlade LeftBlade { get { return leftBlade; } }

        public IBlade RightBlade { get { return rightBlade; } }

        public ISaltSpreader SaltSpreader { get { return saltSpreader; } }

        public float Lift { get; private set; }

        public float LiftSpeed { get; private set; }

        public float LiftPercentage { get; private set; }

        public float Range { get { return liftLimits.y - liftLimits.x; } }

        public float LiftFromMinimum { get; private set; }

        public bool IsInFloatingMode { get; private set; }

        public event Action OnChangeBladeMode;

        void Awake()
        {
            saltSpreader.Init();
            Lift = liftLimits.y;

            // The left blade extends to the vehicle's left (-x); its limits are inverted so that 0% means the same
            // turn on both sides.
            if (leftBlade != null)
                leftBlade.Configure(-1f, initialTurnPercentage, true);
            if (rightBlade != null)
                rightBlade.Configure(1f, initialTurnPercentage, false);

            UpdateLiftValues();
        }

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            this.vehicleBase = vehicleBase;
        }

        public void SetLiftInput(float input)
        {
            liftInput = Mathf.Clamp(input, -1f, 1f);
        }

        public void SetTurnInput(float leftInput, float rightInput)
        {
            if (leftBlade != null)
                leftBlade.TurnInput = Mathf.Clamp(leftInput, -1f, 1f);
            if (rightBlade != null)
                rightBlade.TurnInput = Mathf.Clamp(rightInput, -1f, 1f);
        }

        public void SetSnowHeight(float height)
        {
            snowHeight = Mathf.Max(0f, height);
        }

        public void SetHydraulicFailure(bool failure)
        {
            hydraulicFailure = failure;
        }

        public void SetFloatingMode(bool floating)
        {
            if (floating == IsInFloatingMode)
                return;

            IsInFloatingMode = floating;

            if (OnChangeBladeMode != null)
                OnChangeBladeMode();
        }

        void Update()
        {
            UpdateLift();
            if (physicEnvironment != null)
                SetSnowHeight(physicEnvironment.GetSnowHeight(transform.position));

            float speed = vehicleBase != null ? vehicleBase.speed : 0f;
            // Snow above the bottom of the blades
            float snowDiff = Mathf.Max(0f, snowHeight - LiftFromMinimum);

            if (leftBlade != null)
                leftBlade.UpdateBlade(snowDiff, speed);
            if (rightBlade != null)
                rightBlade.UpdateBlade(snowDiff, speed);

            saltSpreader.UpdateSaltPreader();
        }

        void UpdateLift()
        {
            float lastLift = Lift;

            if (IsInFloatingMode || hydraulicFailure)
            {
                // Floating: the blades rest on the ground; without hydraulics the arm cannot hold them up.
                Lift = liftLimits.x;
            }
            else
            {
                Lift = Mathf.Clamp(Lift + liftInput * maxLiftSpeed * Time.deltaTime, liftLimits.x, liftLimits.y);
            }

            LiftSpeed = Time.deltaTime > 0f ? (Lift - lastLift) / Time.deltaTime : 0f;
            UpdateLiftValues();
        }

        void UpdateLiftValues()
        {
            LiftFromMinimum = Lift - liftLimits.x;
            LiftPercentage = Mathf.InverseLerp(liftLimits.x, liftLimits.y, Lift);
        }
    }
}
