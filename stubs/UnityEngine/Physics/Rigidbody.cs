// Stand-in for Unity's Rigidbody: a body that keeps the values set on it (mass, velocities, constraints...).
// Forces change the velocities they would give in one fixed step, and position and rotation are its transform's.
// Each fixed step (Physics.Simulate) a non-kinematic body moves by its velocity and turns by its angular velocity,
// less its drag; there is no gravity and no contact force (nothing would hold a body up; collisions are reported by
// Collisions but push nothing), and a joint brings the body it is on back onto the body it connects (Joint.Follow).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        float massValue = 1f;
        Vector3 centerOfMassValue;
        bool sleeping;

        public float mass { get => massValue; set => massValue = Mathf.Max(value, 1e-7f); }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public bool freezeRotation { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        public float maxDepenetrationVelocity { get; set; } = 1e10f;
        public float sleepThreshold { get; set; } = 0.005f;
        public int solverIterations { get; set; } = 6;
        public int solverVelocityIterations { get; set; } = 1;
        public Vector3 inertiaTensor { get; set; } = Vector3.one;
        public Quaternion inertiaTensorRotation { get; set; } = Quaternion.identity;
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 centerOfMass { get => centerOfMassValue; set => centerOfMassValue = value; }
        public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMassValue);
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        public void ResetCenterOfMass() => centerOfMassValue = Vector3.zero;
        public void ResetInertiaTensor() => inertiaTensor = Vector3.one;

        public bool IsSleeping() => sleeping;
        public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() => sleeping = false;

        public Vector3 GetPointVelocity(Vector3 worldPoint) => velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);
        public Vector3 GetRelativePointVelocity(Vector3 relativePoint) => GetPointVelocity(transform.TransformPoint(relativePoint));

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += VelocityChange(force, mode);
            sleeping = false;
        }

        public void AddRelativeForce(Vector3 force) => AddForce(transform.TransformDirection(force), ForceMode.Force);
        public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.TransformDirection(force), mode);

        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
        public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z), ForceMode.Force);

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic) return;
            angularVelocity += VelocityChange(torque, mode);
            sleeping = false;
        }

        public void AddRelativeTorque(Vector3 torque) => AddTorque(transform.TransformDirection(torque), ForceMode.Force);
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => AddTorque(transform.TransformDirection(torque), mode);

        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForceAtPosition(force, position, ForceMode.Force);

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) =>
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode = ForceMode.Force)
        {
            var offset = worldCenterOfMass - explosionPosition;
            float distance = offset.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            var dir = (offset + Vector3.up * upwardsModifier).normalized;
            AddForce(dir * (explosionForce * falloff), mode);
        }

        /// <summary>One physics step of every body of the scene: the free ones move, then the jointed ones follow.</summary>
        internal static void Step(float deltaTime)
        {
            var bodies = StandIn.Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.AllComponents())
                .OfType<Rigidbody>().Where(b => !b.isKinematic).ToList();
            var before = bodies.ToDictionary(b => b, b => b.position);
            foreach (var body in bodies) body.Move(deltaTime);

            foreach (var joint in StandIn.Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.AllComponents()).OfType<Joint>())
            {
                var body = joint.GetComponent<Rigidbody>();
                if (body != null && before.TryGetValue(body, out var start) && joint.Follow(body))
                {
                    body.velocity = (body.position - start) / deltaTime;
                }
            }
        }

        void Move(float deltaTime)
        {
            if (sleeping) return;
            velocity *= 1f / (1f + deltaTime * drag);
            angularVelocity *= 1f / (1f + deltaTime * angularDrag);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;

            var p = position + velocity * deltaTime;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) p.x = position.x;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) p.y = position.y;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) p.z = position.z;
            position = p;

            var w = angularVelocity;
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            if (w.sqrMagnitude > 0f)
            {
                rotation = Quaternion.AngleAxis(w.magnitude * deltaTime * Mathf.Rad2Deg, w.normalized) * rotation;
            }
        }

        // The velocity change a force gives over one fixed step, by the force's mode.
        Vector3 VelocityChange(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f * (Time.fixedDeltaTime / massValue);
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / massValue;
                default: return f;
            }
        }
    }
}
