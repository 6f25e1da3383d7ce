using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics
{
    /// <summary>
    /// The fork carriage of a forklift: each physics step the lift, side shift, forward shift and tilt inputs (-1..1)
    /// move the forks at their speeds within their limits. The forks are a kinematic rigidbody moved in the frame of
    /// the forklift model (or of the body of the vehicle that the fork is on), from where they rest at start. When the
    /// vehicle is spawned again they go back to rest. They are the forklift's lifter too (ILifter: the data bus's fork
    /// values, the forks' infractions), and its lift sensor (ILiftAGXSensorController: how far the forks have moved up
    /// and down in all, and its steered wheels turned).
    /// </summary>
    public class Fork : MonoBehaviour, IFork, ILifter, ILiftAGXSensorController
    {
        [Header("Speeds (m/s, degrees/s)")]
        public float liftSpeed = 0.4f;
        public float slideShiftSpeed = 0.1f;
        public float forwardShiftSpeed = 0f;
        public float tiltSpeed = 3f;

        [Header("Limits (m, degrees) from the rest position")]
        public float minLiftLimit = 0f;
        public float maxLiftLimit = 3f;
        public float minSlideShiftLimit = -0.1f;
        public float maxSlideShiftLimit = 0.1f;
        public float minForwardShiftLimit = 0f;
        public float maxForwardShiftLimit = 0f;
        public float minTiltLimit = -6f;
        public float maxTiltLimit = 10f;

        [Header("Parts")]
        [SerializeField] protected Rigidbody _forkRigidbody;
        [Tooltip("Frame the forks move in (the forklift model); the body of the vehicle that the fork is on if not set.")]
        [SerializeField] protected Transform _forkLiftModelTransform;
        [SerializeField] protected Transform _forkVisual;

        protected IVehicleService _vehicleService;

        protected float _forkLiftInput;
        protected float _forkSlideShiftInput;
        protected float _forkForwardShiftInput;
        protected float _forkTiltInput;

        /// <summary>Where the forks are from their rest position (x side shift, y lift, z forward shift).</summary>
        protected Vector3 _acumTranslation;
        protected float _acumTilt;
        /// <summary>Rest position of the forks in the model frame.</summary>
        protected Vector3 _forkOffset;
        /// <summary>Displacement of the forks placed on the last step, in the model frame.</summary>
        protected Vector3 deltaYZ;

        private bool isLifting, isTilting, isSideShifting, isForwardShifting;
        private Movement movement;
        private float liftTravelled, wheelTurned, lastSteerAngle;
        private VehicleBase vehicleBase;

        public float Lift => Mathf.Approximately(maxLiftLimit, minLiftLimit) ? 0f : Mathf.Clamp01((_acumTranslation.y - minLiftLimit) / (maxLiftLimit - minLiftLimit));

        public float Tilt => _acumTilt;

        public bool IsLifting => isLifting;

        public bool IsTitling => isTilting;

        public bool IsSideShifting => isSideShifting;

        public bool IsForwardShifting => isForwardShifting;

        // The forks as the forklift's lifter: its speed commands are the inputs; where the forks are, from rest (m, degrees).
        public float NormalizedLifterSpeedCmd { get => _forkLiftInput; set => SetLiftInput(value); }

        public float NormalizedTiltSpeedCmd { get => _forkTiltInput; set => SetTiltInput(value); }

        public float NormalizedSideSpeedCmd { get => _forkSlideShiftInput; set => SetSideShifter(value); }

        public float NormalizedShiftSpeedCmd { get => _forkForwardShiftInput; set => SetForwardShifter(value); }

        public float LiftValue => _acumTranslation.y;

        public float TiltValue => _acumTilt;

        public float SideLiftValue => _acumTranslation.x;

        /// <summary>Metres the forks have been lifted and lowered since the start.</summary>
        public float LifterTotalDisplacement() => liftTravelled;

        /// <summary>Degrees the forklift's steered wheels have turned, either way, since the start.</summary>
        public float WheelTotalEuler() => wheelTurned;

        /// <summary>The mass of the loose bodies that the forks' colliders touch.</summary>
        public float MassLoaded
        {
            get
            {
                var loads = new HashSet<Rigidbody>();
                foreach (var forks in GetFork().GetComponentsInChildren<Collider>())
                {
                    foreach (var touched in Physics.OverlapBox(forks.bounds.center, forks.bounds.extents))
                    {
                        var body = touched.attachedRigidbody;
                        if (body != null && body != _forkRigidbody && !body.isKinematic) loads.Add(body);
                    }
                }
                return loads.Sum(body => body.mass);
            }
        }

        /// <summary>The forks are one piece: their separation does not change.</summary>
        public void SetForkSeparation(float normalizedSeparation)
        {
        }

        protected virtual void Awake()
        {
            if (_forkRigidbody == null) _forkRigidbody = GetComponentInChildren<Rigidbody>(true);
            if (_forkRigidbody != null) _forkOffset = (_forkLiftModelTransform != null ? _forkLiftModelTransform : transform).InverseTransformPoint(_forkRigidbody.position);
        }

        /// <summary>The fork is placed on its vehicle after it wakes: without a model frame set, the forks move with the
        /// vehicle's body.</summary>
        private void FindFrame()
        {
            if (_forkLiftModelTransform != null) return;
            var vehicle = GetComponentInParent<Vehicle>();
            _forkLiftModelTransform = vehicle != null && vehicle.VehicleBase != null ? vehicle.VehicleBase.transform : transform;
        }

        [Inject]
        private void InjectVehicleService(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            _vehicleService.OnCompletedSpawn += HandleOnCompletedSpawn;
        }

        protected virtual void OnDestroy()
        {
            if (_vehicleService != null) _vehicleService.OnCompletedSpawn -= HandleOnCompletedSpawn;
        }

        protected virtual void FixedUpdate()
        {
            if (_forkRigidbody == null) return;

            FindFrame();
            GatherInput(out float factorY, out float factorX, out float factorZ, out float factorTilt);
            float tiltBefore = _acumTilt;
            CheckLimits(ref factorY, ref factorX, ref factorZ, ref factorTilt);

            _acumTranslation += new Vector3(factorX, factorY, factorZ);
            liftTravelled += Mathf.Abs(factorY);
            SampleSteering();

            isLifting = factorY != 0f;
            isSideShifting = factorX != 0f;
            isForwardShifting = factorZ != 0f;
            isTilting = !Mathf.Approximately(_acumTilt, tiltBefore);
            if (isLifting) movement = factorY > 0f ? Movement.UP : Movement.DOWN;
            else if (isSideShifting) movement = factorX > 0f ? Movement.R : Movement.L;
            else if (isTilting) movement = _acumTilt > tiltBefore ? Movement.PITCH_UP : Movement.PITCH_DOWN;

            MovePhysicFork();
        }

        private void SampleSteering()
        {
            if (vehicleBase == null) vehicleBase = GetComponentInParent<Vehicle>()?.VehicleBase;
            int steered = vehicleBase != null ? vehicleBase.GetWheelIndex(0) : -1;
            if (steered < 0) return;
            float steerAngle = vehicleBase.wheelState[steered].steerAngle;
            wheelTurned += Mathf.Abs(steerAngle - lastSteerAngle);
            lastSteerAngle = steerAngle;
        }

        public Transform GetFork()
        {
            return _forkRigidbody != null ? _forkRigidbody.transform : transform;
        }

        public Transform GetVisual()
        {
            return _forkVisual != null ? _forkVisual : GetFork();
        }

        public bool IsMoving()
        {
            return isLifting || isTilting || isSideShifting || isForwardShifting;
        }

        public Movement GetMovement()
        {
            return movement;
        }

        public void SetLiftInput(float input)
        {
            _forkLiftInput = Mathf.Clamp(input, -1f, 1f);
        }

        public void SetTiltInput(float input)
        {
            _forkTiltInput = Mathf.Clamp(input, -1f, 1f);
        }

        public void SetSideShifter(float input)
        {
            _forkSlideShiftInput = Mathf.Clamp(input, -1f, 1f);
        }

        public void SetForwardShifter(float input)
        {
            _forkForwardShiftInput = Mathf.Clamp(input, -1f, 1f);
        }

        /// <summary>The vehicle was placed again: the forks go back to rest.</summary>
        protected virtual void HandleOnCompletedSpawn()
        {
            _acumTranslation = Vector3.zero;
            _acumTilt = 0f;
            _forkLiftInput = _forkSlideShiftInput = _forkForwardShiftInput = _forkTiltInput = 0f;
            if (_forkRigidbody == null) return;
            FindFrame();
            MovePhysicFork();
        }

        /// <summary>Places the forks at their accumulated displacement and tilt.</summary>
        protected virtual void MovePhysicFork()
        {
            deltaYZ = _acumTranslation;
            _forkRigidbody.MovePosition(_forkLiftModelTransform.TransformPoint(deltaYZ + _forkOffset));
            _forkRigidbody.MoveRotation(_forkLiftModelTransform.rotation * Quaternion.Euler(-_acumTilt, 0, 0));
        }

        /// <summary>How much each axis moves on this step.</summary>
        protected virtual void GatherInput(out float factorY, out float factorX, out float factorZ, out float factorTilt)
        {
            factorY = liftSpeed * _forkLiftInput * Time.deltaTime;
            factorX = slideShiftSpeed * _forkSlideShiftInput * Time.deltaTime;
            factorZ = forwardShiftSpeed * _forkForwardShiftInput * Time.deltaTime;
            factorTilt = tiltSpeed * _forkTiltInput * Time.deltaTime;
        }

        /// <summary>Stops the moves that would leave the limits, and applies the tilt.</summary>
        protected virtual void CheckLimits(ref float factorY, ref float factorX, ref float factorZ, ref float factorTilt)
        {
            if (_acumTranslation.y + factorY > maxLiftLimit || _acumTranslation.y + factorY < minLiftLimit)
                factorY = 0f;

            if (_acumTranslation.x + factorX > maxSlideShiftLimit || _acumTranslation.x + factorX < minSlideShiftLimit)
                factorX = 0f;

            if (_acumTranslation.z + factorZ > maxForwardShiftLimit || _acumTranslation.z + factorZ < minForwardShiftLimit)
                factorZ = 0f;

            if (_acumTilt + factorTilt <= maxTiltLimit && _acumTilt + factorTilt >= minTiltLimit)
                _acumTilt += factorTilt;
        }
    }
}
