// Stand-in for Vehicle Physics Pro's VehicleBase: the vehicle component. It holds the data bus, the wheel states
// (one per VPWheelCollider found in its children), the internal blocks made by the controller (GetInternalObject) and
// runs the VehicleBehaviours of the vehicle (OnEnableVehicle / FixedUpdateVehicle / UpdateVehicle / OnDisableVehicle).
// Each physics step it writes the forward speed of its Rigidbody to the bus and lets its blocks turn the bus inputs
// into the vehicle state; the controllers then do their plain longitudinal work with the helpers here (speed along
// the forward axis, holding forces, the mass of the train). There is no tire or suspension simulation; each wheel keeps
// the physic material of the ground under it (lastGroundHit), what its ray down (to a metre under the wheel) first meets
// besides the vehicle, and is grounded on it (its groundMaterial) while the ray meets it; it turns with the ground speed
// plus its longitudinal slip (tireSlip.y), which the controller works out.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VehiclePhysics
{
    public abstract class VehicleBase : MonoBehaviour
    {
        /// <summary>Wheel side in an axle. Default is the left wheel, or the only wheel of the axle.</summary>
        public enum WheelPos { Default = 0, Left = 0, Right = 1 }

        public enum VehicleSleepCriteria { Strict, Relaxed, Disabled }

        /// <summary>The state of one wheel, updated by the vehicle.</summary>
        public class WheelState
        {
            public VPWheelCollider wheelCol;
            public bool steerable;
            public float steerAngle;
            public bool grounded;
            public WheelHit hit;
            public GroundMaterial groundMaterial;
            public GroundMaterialHit lastGroundHit;
            public float contactDepth;
            public float lastContactDepth;
            public float suspensionCompression;
            public float downforce;
            /// <summary>Load on the wheel relative to its static load (1 = static load).</summary>
            public float normalizedLoad;
            public float contactAngle;
            public float contactSpeed;
            public float damperForce;
            public Vector3 wheelVelocity;
            public Vector3 surfaceForce;
            public Vector2 localWheelVelocity;
            public Vector2 localSurfaceForce;
            public Vector2 externalTireForce;
            /// <summary>Wheel spin rate in rad/s.</summary>
            public float angularVelocity;
            public Vector2 tireForce;
            public Vector2 lastTireForce;
            public float reactionTorque;
            public Vector2 tireSlip;
            public float combinedTireSlip;
            public float driveTorque;
            public float brakeTorque;
        }

        public VehicleSleepCriteria vehicleSleepCriteria = VehicleSleepCriteria.Strict;
        /// <summary>When set, contacts of the vehicle body are not processed (used while the vehicle is being placed).</summary>
        public bool disableContactProcessing = false;

        readonly DataBus m_data = new DataBus();
        readonly List<object> m_internalObjects = new List<object>();
        readonly List<VehicleBehaviour> m_behaviours = new List<VehicleBehaviour>();
        readonly List<VehicleBehaviour> m_enabledBehaviours = new List<VehicleBehaviour>();
        WheelState[] m_wheelState = new WheelState[0];
        int[] m_wheelAxle = new int[0];
        int[] m_wheelSide = new int[0];
        bool m_initialized = false;

        public DataBus data => m_data;
        public WheelState[] wheelState => m_wheelState;
        public int wheelCount => m_wheelState.Length;
        public bool initialized => m_initialized;
        public Rigidbody cachedRigidbody { get; private set; }
        public Transform cachedTransform { get; private set; }

        /// <summary>Forward speed in m/s (negative when moving backwards).</summary>
        public float speed
        {
            get
            {
                Rigidbody rb = cachedRigidbody;
                if (rb == null || rb.isKinematic) return 0.0f;
                return Vector3.Dot(rb.velocity, cachedTransform.forward);
            }
        }

        // Vehicle lifecycle

        protected virtual void OnEnable()
        {
            cachedTransform = transform;
            cachedRigidbody = GetComponent<Rigidbody>();
            BuildWheelStates();

            m_internalObjects.Clear();
            OnInitialize();
            m_initialized = true;

            foreach (VehicleBehaviour behaviour in SortedBehaviours())
                EnableBehaviour(behaviour);
        }

        protected virtual void OnDisable()
        {
            foreach (VehicleBehaviour behaviour in m_enabledBehaviours.ToArray())
                DisableBehaviour(behaviour);
            OnFinalize();
            m_initialized = false;
        }

        protected virtual void FixedUpdate()
        {
            if (!m_initialized) return;

            foreach (VehicleBehaviour behaviour in m_enabledBehaviours.ToArray())
                behaviour.FixedUpdateVehicle();

            float deltaTime = Time.fixedDeltaTime;
            data.Set(Channel.Vehicle, VehicleData.Speed, (int)(speed * 1000.0f));
            UpdateWheelStates();
            DoUpdateBlocks(deltaTime);
        }

        protected virtual void Update()
        {
            if (!m_initialized) return;
            foreach (VehicleBehaviour behaviour in m_enabledBehaviours.ToArray())
                behaviour.UpdateVehicle();
        }

        /// <summary>Called when the vehicle is enabled: the controller creates its blocks here (AddInternalObject).</summary>
        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnFinalize()
        {
        }

        /// <summary>Each physics step: the blocks read the bus inputs and write the vehicle state.</summary>
        protected virtual void DoUpdateBlocks(float deltaTime)
        {
            foreach (object o in m_internalObjects)
                if (o is Block block) block.Update(data, deltaTime);
        }

        // Internal objects

        protected void AddInternalObject(object o)
        {
            if (o != null && !m_internalObjects.Contains(o)) m_internalObjects.Add(o);
        }

        /// <summary>Returns the internal object (block) of the given type, or null.</summary>
        public object GetInternalObject(Type type)
        {
            foreach (object o in m_internalObjects)
                if (type.IsInstanceOfType(o)) return o;
            return null;
        }

        // Wheels

        /// <summary>Index in wheelState of the wheel at the given axle (0 = front) and side; -1 if none.</summary>
        public int GetWheelIndex(int axle, WheelPos position = WheelPos.Default)
        {
            for (int i = 0; i < m_wheelState.Length; i++)
                if (m_wheelAxle[i] == axle && m_wheelSide[i] == (int)position) return i;
            // An axle with one wheel answers for both sides
            for (int i = 0; i < m_wheelState.Length; i++)
                if (m_wheelAxle[i] == axle) return i;
            return -1;
        }

        void BuildWheelStates()
        {
            VPWheelCollider[] wheels = GetComponentsInChildren<VPWheelCollider>(true);
            m_wheelState = new WheelState[wheels.Length];
            m_wheelAxle = new int[wheels.Length];
            m_wheelSide = new int[wheels.Length];

            // Axles from front to back by the local z of the wheels; the side by the local x.
            var localPos = new Vector3[wheels.Length];
            for (int i = 0; i < wheels.Length; i++)
                localPos[i] = transform.InverseTransformPoint(wheels[i].transform.position);
            var axleZ = new List<float>();
            foreach (Vector3 p in localPos)
                if (!axleZ.Exists(z => Mathf.Abs(z - p.z) < 0.1f)) axleZ.Add(p.z);
            axleZ.Sort((a, b) => b.CompareTo(a));

            for (int i = 0; i < wheels.Length; i++)
            {
                m_wheelState[i] = new WheelState { wheelCol = wheels[i], normalizedLoad = 1.0f };
                m_wheelAxle[i] = axleZ.FindIndex(z => Mathf.Abs(z - localPos[i].z) < 0.1f);
                m_wheelSide[i] = localPos[i].x > 0.01f ? (int)WheelPos.Right : (int)WheelPos.Left;
            }
        }

        void UpdateWheelStates()
        {
            foreach (WheelState ws in m_wheelState)
            {
                if (ws.wheelCol == null) continue;
                ws.steerAngle = ws.wheelCol.steerAngle;
                float radius = Mathf.Max(ws.wheelCol.radius, 0.01f);
                ws.angularVelocity = (speed + ws.tireSlip.y) / radius;
                ws.wheelCol.angularPosition = Mathf.Repeat(ws.wheelCol.angularPosition + ws.angularVelocity * Time.fixedDeltaTime, 2.0f * Mathf.PI);
                float nearest = float.MaxValue;
                foreach (RaycastHit hit in Physics.RaycastAll(ws.wheelCol.transform.position, -transform.up, radius + 1.0f))
                {
                    if (hit.distance < nearest && !hit.collider.transform.IsChildOf(transform))
                    {
                        nearest = hit.distance;
                        ws.lastGroundHit.physicMaterial = hit.collider.sharedMaterial;
                    }
                }
                ws.grounded = nearest < float.MaxValue;
                if (ws.grounded)
                {
                    if (ws.groundMaterial == null) ws.groundMaterial = new GroundMaterial();
                    ws.groundMaterial.physicMaterial = ws.lastGroundHit.physicMaterial;
                }
            }
        }

        // Behaviours

        internal void RegisterBehaviour(VehicleBehaviour behaviour)
        {
            if (!m_behaviours.Contains(behaviour)) m_behaviours.Add(behaviour);
            if (m_initialized) EnableBehaviour(behaviour);
        }

        internal void UnregisterBehaviour(VehicleBehaviour behaviour)
        {
            DisableBehaviour(behaviour);
            m_behaviours.Remove(behaviour);
        }

        IEnumerable<VehicleBehaviour> SortedBehaviours()
        {
            var list = new List<VehicleBehaviour>(m_behaviours);
            list.Sort((a, b) => a.GetUpdateOrder().CompareTo(b.GetUpdateOrder()));
            return list;
        }

        void EnableBehaviour(VehicleBehaviour behaviour)
        {
            if (m_enabledBehaviours.Contains(behaviour)) return;
            int order = behaviour.GetUpdateOrder();
            int index = m_enabledBehaviours.FindIndex(b => b.GetUpdateOrder() > order);
            if (index < 0) m_enabledBehaviours.Add(behaviour);
            else m_enabledBehaviours.Insert(index, behaviour);
            behaviour.OnEnableVehicle();
        }

        void DisableBehaviour(VehicleBehaviour behaviour)
        {
            if (m_enabledBehaviours.Remove(behaviour)) behaviour.OnDisableVehicle();
        }

        // Plain longitudinal motion (shared by the controllers)

        /// <summary>Gives the rigidbody the speed along the vehicle's forward axis and the yaw rate (rad/s) about its up
        /// axis; there is no sideways slip.</summary>
        protected void MoveAlongForward(Rigidbody rb, float forwardSpeed, float yawRate)
        {
            Vector3 up = transform.up;
            rb.velocity = transform.forward * forwardSpeed + up * Vector3.Dot(rb.velocity, up);
            rb.angularVelocity = up * yawRate;
        }

        /// <summary>The speed after a step of a deceleration that holds the vehicle back but never reverses it.</summary>
        protected static float Hold(float speed, float deceleration, float deltaTime)
        {
            float hold = deceleration * deltaTime;
            return Mathf.Abs(speed) <= hold ? 0.0f : speed - Mathf.Sign(speed) * hold;
        }

        /// <summary>The mass the vehicle moves: its own and that of the bodies jointed to it (its trailers).</summary>
        protected static float TrainMass(Rigidbody rb)
        {
            float mass = rb.mass;
            foreach (Joint joint in FindObjectsOfType<Joint>())
            {
                Rigidbody towed = joint.GetComponent<Rigidbody>();
                if (joint.connectedBody == rb && towed != null && towed != rb && !towed.isKinematic)
                    mass += TrainMass(towed);
            }
            return mass;
        }

        protected float WheelRadius()
        {
            foreach (WheelState ws in m_wheelState)
                if (ws.wheelCol != null) return Mathf.Max(ws.wheelCol.radius, 0.05f);
            return 0.4f;
        }

        /// <summary>Distance between the front and the rear axle.</summary>
        protected float Wheelbase()
        {
            float min = float.MaxValue, max = float.MinValue;
            foreach (WheelState ws in m_wheelState)
            {
                if (ws.wheelCol == null) continue;
                float z = transform.InverseTransformPoint(ws.wheelCol.transform.position).z;
                min = Mathf.Min(min, z);
                max = Mathf.Max(max, z);
            }
            return max > min ? max - min : 0.0f;
        }

        // Placement

        /// <summary>Moves the vehicle to the given pose and stops it.</summary>
        public void Reposition(Vector3 position, Quaternion rotation)
        {
            transform.position = position;
            transform.rotation = rotation;
            if (cachedRigidbody != null)
            {
                cachedRigidbody.velocity = Vector3.zero;
                cachedRigidbody.angularVelocity = Vector3.zero;
            }
            foreach (WheelState ws in m_wheelState)
            {
                ws.angularVelocity = 0.0f;
                ws.tireSlip = Vector2.zero;
                ws.combinedTireSlip = 0.0f;
            }
        }
    }
}
