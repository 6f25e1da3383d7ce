/*
 * Animates a vehicle ramp each frame from an input between -1 and 1. An InputControl integrates
 * the input into a travel value. Two CurveControls turn that value into an offset along the ramp's
 * initial forward axis and into a rotation about its local x axis. Collision and blocking override
 * the input. The vehicle's brakes are blocked while the ramp is out past a threshold. Derived
 * flags and MainState are refreshed at the end of each frame. Nothing runs until SetVehicle has
 * bound the ramp collider, the transform and the brakes.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics {
    public partial class RampControl : MonoBehaviour, IRampControl {

        public enum State {
            Retracted,
            Extending,
            Extended,
            Retracting,
            Inconsistent
        }

        /// <summary>
        /// Position at or above this fraction counts as fully extended.
        /// </summary>
        [Range(0.5f, 1f)]
        [SerializeField] float extendedThreshold = 0.95f;

        /// <summary>
        /// The brakes are held whenever Position is at or above this fraction.
        /// </summary>
        [Range(0f, 0.5f)]
        [SerializeField] float blockBrakeThreshold = 0.1f;

        Transform rampTransform;

        [Range(-1, 1)]
        public float input;

        public State MainState { get; private set; }
        public float Position { get; private set; }
        public bool IsFullyRetracted { get; private set; }
        public bool IsFullyExtended { get; private set; }
        public bool IsBlocked { get; private set; }
        public bool IsColliding { get; private set; }
        public bool IsMoving { get; private set; }
        public bool IsRetracting { get; private set; }
        public bool IsExtending { get; private set; }
        public Vector3 LocalPosition { get; private set; }
        public Quaternion LocalRotation { get; private set; }

        [SerializeField] public InputControl inputControl;
        [SerializeField] public CurveControl position;
        [SerializeField] public CurveControl rotation;

        RampCollider rampCollider;
        IBrakes brakes;
        bool brakesBlocked = false;

        public event Action OnRetractingFailed;

        bool initialized = false;
        /// <summary>
        /// Stores the ramp's starting local pose as the base for all later motion, then initializes
        /// the input integrator. It assumes a RampCollider exists among the vehicle's children,
        /// including inactive ones.
        /// </summary>
        public void SetVehicle(Vehicle vehicle) {
            rampCollider = vehicle.VehicleBase.GetComponentInChildren<RampCollider>(true);
            rampTransform = rampCollider.RampTransform;
            inputControl.Init();
            firstLocalPos = rampTransform.localPosition;
            firstLocalRot = rampTransform.localRotation;

            IsBlocked = false;
            IsColliding = false;
            brakes = vehicle.GetInteriorComponent<IBrakes>();
            initialized = true;
        }

        public void Extend() {
            input = 1f;
        }

        public void Retract() {
            input = -1f;
        }

        /// <summary>
        /// The brake step reads Position and the input step reads IsColliding, and both values come
        /// from the previous frame's UpdateValues. Brake blocking and collision reactions therefore
        /// lag one frame.
        /// </summary>
        void Update() {
            if (!initialized)
                return;

            UpdateInput();
            UpdatePosition();
            UpdateRotation();
            UpdateBrakesBlock();
            UpdateValues();
        }

        private void UpdateInput() {
            var effectiveInput = input;
            if (IsColliding) {
                if (IsFullyExtended) {
                    // While colliding at full extension, only retraction or holding is let
                    // through.
                    effectiveInput = Mathf.Min(input, 0);
                }
                else {
                    // A collision before full extension forces retraction. Retract writes -1 into
                    // the input field, so the ramp keeps retracting after the collision ends.
                    Retract();
                    effectiveInput = input;
                }
            }
            else if (IsBlocked) {
                // While blocked, a retract request fires OnRetractingFailed every frame it is
                // held. The stored input is then clamped to at least 0, which cancels it.
                if (input < 0)
                    OnRetractingFailed?.Invoke();
                input = Mathf.Max(input, 0);
                effectiveInput = input;
            }
            inputControl.Update(effectiveInput, Time.deltaTime);
        }

        private void UpdatePosition() {
            position.Update(inputControl.RawValue);
            // The curve output is used as a distance along the ramp's initial forward direction,
            // added to its starting position.
            rampTransform.localPosition = firstLocalRot * Vector3.forward * position.RawValue + firstLocalPos;
        }

        private void UpdateRotation() {
            rotation.Update(inputControl.RawValue);
            // The curve output is an angle in degrees about the ramp's initial local x axis.
            rampTransform.localRotation = firstLocalRot * Quaternion.AngleAxis(rotation.RawValue, Vector3.right);
        }

        private void UpdateBrakesBlock() {
            // Locks are placed with this component as owner, so the brakes can release exactly
            // this component's lock.
            if (Position < blockBrakeThreshold && brakesBlocked) {
                brakes.Unblock(this);
                brakesBlocked = false;
            }
            else if (Position >= blockBrakeThreshold && !brakesBlocked) {
                brakes.Block(this);
                brakesBlocked = true;
            }
        }

        private void UpdateValues() {
            Position = inputControl.RawValue;
            // Fully retracted needs Position approximately 0, while fully extended uses a
            // threshold. Small leftover travel therefore leaves the ramp in neither state.
            IsFullyRetracted = Mathf.Approximately(Position, 0);
            IsFullyExtended = Position >= extendedThreshold;
            IsRetracting = inputControl.Delta < 0;
            IsExtending = inputControl.Delta > 0;
            IsMoving = IsRetracting || IsExtending;
            LocalPosition = rampTransform.localPosition;
            LocalRotation = rampTransform.localRotation;
            IsColliding = rampCollider.IsColliding;
            UpdateState();
        }

        private void UpdateState() {
            // Motion takes priority over rest states. A ramp at rest that is neither retracted nor
            // extended is reported as Inconsistent.
            if (IsExtending) {
                MainState = State.Extending;
                return;
            }
            if (IsRetracting) {
                MainState = State.Retracting;
                return;
            }
            if (IsFullyRetracted) {
                MainState = State.Retracted;
                return;
            }
            if (IsFullyExtended) {
                MainState = State.Extended;
                return;
            }
            MainState = State.Inconsistent;
        }

        public void Block() {
            IsBlocked = true;
        }

        public void Unblock() {
            IsBlocked = false;
        }

        public void ForceUnblock() {
            IsBlocked = false;
            brakesBlocked = false;
            // Clears brake locks through the brakes' own ForceUnblock, which may also release
            // locks held by other owners.
            brakes.ForceUnblock();
        }

        /// <summary>
        /// Creates default controls for any that are still null when the component is reset.
        /// </summary>
        private void Reset() {
            if (position == null) {
                position = new CurveControl();
                position.Reset();
            }
            if (rotation == null) {
                rotation = new CurveControl();
                rotation.Reset();
            }
            if (inputControl == null) {
                inputControl = new InputControl();
                inputControl.Reset();
            }
        }



    }
}
