/*
 * Wraps a VehicleBase.WheelState behind the IWheelState interface: nearly every property reads
 * from and writes into the wrapped object, so this wrapper and the physics side see the same
 * values. The wheel collider appears twice, as a public field copied once at construction and
 * through the read-only angularPosition and wheelColName, which read the wrapped state's collider
 * on each access.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Components
{
    public class VehicleDynamicWheelState : IWheelState
    {
        /// <summary>
        /// Every setter below assigns straight into a member of this wrapped state; nothing is
        /// buffered in the wrapper.
        /// </summary>
        private readonly VehicleBase.WheelState _wheelState;

        public VehicleDynamicWheelState(VehicleBase.WheelState wheelState)
        {
            _wheelState = wheelState;
            // Copied once: reassigning wheelCol on either side later does not update the other,
            // while angularPosition and wheelColName read the wrapped state's collider each time.
            wheelCol = wheelState.wheelCol;
        }

        public bool Steerable
        {
            get => _wheelState.steerable;
            set => _wheelState.steerable = value;
        }

        public float steerAngle
        {
            get => _wheelState.steerAngle;
            set => _wheelState.steerAngle = value;
        }

        public bool grounded
        {
            get => _wheelState.grounded;
            set => _wheelState.grounded = value;
        }

        /// <summary>
        /// WheelHit is a struct, so the getter returns a copy; changing a field of that copy has no
        /// effect until the whole hit is assigned back.
        /// </summary>
        public WheelHit hit
        {
            get => _wheelState.hit;

            set => _wheelState.hit = value;
        }

        public GroundMaterial groundMaterial
        {
            get => _wheelState.groundMaterial;
            set => _wheelState.groundMaterial = value;
        }

        public GroundMaterialHit lastGroundHit
        {
            get => _wheelState.lastGroundHit;
            set => _wheelState.lastGroundHit = value;
        }

        public float contactDepth
        {
            get => _wheelState.contactDepth;
            set => _wheelState.contactDepth = value;
        }

        public float suspensionCompression
        {
            get => _wheelState.suspensionCompression;
            set => _wheelState.suspensionCompression = value;
        }

        public float downforce
        {
            get => _wheelState.downforce;
            set => _wheelState.downforce = value;
        }

        public float contactAngle
        {
            get => _wheelState.contactAngle;
            set => _wheelState.contactAngle = value;
        }

        public float contactSpeed
        {
            get => _wheelState.contactSpeed;
            set => _wheelState.contactSpeed = value;
        }

        public float damperForce
        {
            get => _wheelState.damperForce;
            set => _wheelState.damperForce = value;
        }

        public float lastContactDepth
        {
            get => _wheelState.lastContactDepth;
            set => _wheelState.lastContactDepth = value;
        }

        /// <summary>
        /// Vector3 and Vector2 properties behave like hit: edit a local copy, then assign it back
        /// for the change to reach the wrapped state.
        /// </summary>
        public Vector3 wheelVelocity
        {
            get => _wheelState.wheelVelocity;
            set => _wheelState.wheelVelocity = value;
        }

        public Vector3 surfaceForce
        {
            get => _wheelState.surfaceForce;
            set => _wheelState.surfaceForce = value;
        }

        public Vector2 localWheelVelocity
        {
            get => _wheelState.localWheelVelocity;
            set => _wheelState.localWheelVelocity = value;
        }

        public Vector2 localSurfaceForce
        {
            get => _wheelState.localSurfaceForce;
            set => _wheelState.localSurfaceForce = value;
        }

        public Vector2 externalTireForce
        {
            get => _wheelState.externalTireForce;
            set => _wheelState.externalTireForce = value;
        }

        /// <summary>
        /// Read-only and fetched from the collider on each access rather than from a field of the
        /// wrapped state.
        /// </summary>
        public float angularPosition => _wheelState.wheelCol.angularPosition;

        public float angularVelocity
        {
            get => _wheelState.angularVelocity;
            set => _wheelState.angularVelocity = value;
        }

        public Vector2 tireForce
        {
            get => _wheelState.tireForce;
            set => _wheelState.tireForce = value;
        }

        public float reactionTorque
        {
            get => _wheelState.reactionTorque;
            set => _wheelState.reactionTorque = value;
        }

        public Vector2 tireSlip
        {
            get => _wheelState.tireSlip;
            set => _wheelState.tireSlip = value;
        }

        public float combinedTireSlip
        {
            get => _wheelState.combinedTireSlip;
            set => _wheelState.combinedTireSlip = value;
        }

        public float normalizedLoad
        {
            get => _wheelState.normalizedLoad;
            set => _wheelState.normalizedLoad = value;
        }

        public Vector2 lastTireForce
        {
            get => _wheelState.lastTireForce;
            set => _wheelState.lastTireForce = value;
        }

        /// <summary>
        /// driveTorque and brakeTorque are plain pass-throughs; no sign or range is enforced here.
        /// </summary>
        public float driveTorque
        {
            get => _wheelState.driveTorque;
            set => _wheelState.driveTorque = value;
        }

        public float brakeTorque
        {
            get => _wheelState.brakeTorque;
            set => _wheelState.brakeTorque = value;
        }

        public VPWheelCollider wheelCol;

        /// <summary>
        /// Falls back to "?" when the wrapped state has no collider, otherwise gives the collider's
        /// GameObject name.
        /// </summary>
        public string wheelColName => _wheelState.wheelCol != null ? _wheelState.wheelCol.gameObject.name : "?";
    }
}
