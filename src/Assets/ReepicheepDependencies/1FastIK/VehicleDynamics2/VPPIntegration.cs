using System;
using System.Collections.Generic;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// Sits on the root of a vehicle physics prefab and ties it to the simulator: the Vehicle Physics Pro vehicle,
    /// the layers its colliders go to, the wheel colliders of each axle (filled from the 3D model) and the rigidbody
    /// the cameras follow. Apply() puts the colliders on their layers before the physics starts.
    /// </summary>
    public class VPPIntegration : MonoBehaviour
    {
        /// <summary>A set of colliders of the vehicle that go to one physics layer.</summary>
        [Serializable]
        public class LayerGroup
        {
            public string layerName;
            public Collider[] colliders = new Collider[0];

            public int Layer => LayerMask.NameToLayer(layerName);
        }

        /// <summary>
        /// Layers of the vehicle: its own colliders go to vehicleLayer, other groups (e.g. the colliders
        /// that touch particles or deformable terrain) to theirs.
        /// </summary>
        [Serializable]
        public class LayerChanger
        {
            public string vehicleLayer = "P_UserVehicle";
            public LayerGroup[] otherLayers = new LayerGroup[0];

            /// <summary>Every layer the vehicle's colliders are on.</summary>
            public LayerMask LayerMask
            {
                get
                {
                    int mask = 0;
                    int layer = LayerMask.NameToLayer(vehicleLayer);
                    if (layer >= 0) mask |= 1 << layer;
                    if (otherLayers != null)
                    {
                        foreach (var group in otherLayers)
                        {
                            if (group == null || group.Layer < 0) continue;
                            mask |= 1 << group.Layer;
                        }
                    }
                    return mask;
                }
            }

            public void Apply(VehicleBase vehicle)
            {
                int layer = LayerMask.NameToLayer(vehicleLayer);
                var others = new HashSet<Collider>();
                if (otherLayers != null)
                {
                    foreach (var group in otherLayers)
                    {
                        if (group == null || group.colliders == null || group.Layer < 0) continue;
                        foreach (var c in group.colliders)
                        {
                            if (c == null) continue;
                            c.gameObject.layer = group.Layer;
                            others.Add(c);
                        }
                    }
                }

                if (layer < 0 || vehicle == null) return;
                foreach (var c in vehicle.GetComponentsInChildren<Collider>(true))
                {
                    if (!others.Contains(c)) c.gameObject.layer = layer;
                }
            }
        }

        /// <summary>The wheel colliders of one axle, filled with the model's wheel transforms (PropulsionTypeHelper).</summary>
        [Serializable]
        public class AxlePhysicIntegration
        {
            public int axleIndex;
            [SerializeField] private VPWheelCollider leftWheelCollider;
            [SerializeField] private VPWheelCollider rightWheelCollider;

            public bool HasUniqueWheel => leftWheelCollider != null && (rightWheelCollider == null || rightWheelCollider == leftWheelCollider);

            public VPWheelCollider UniqueWheelCollider => leftWheelCollider;

            public VPWheelCollider LeftWheelCollider => leftWheelCollider;

            public VPWheelCollider RightWheelCollider => rightWheelCollider;
        }

        public VehicleBase vehicle;

        public LayerChanger layerChanger = new LayerChanger();

        public List<AxlePhysicIntegration> axlesIntegrationList = new List<AxlePhysicIntegration>();

        /// <summary>Rigidbody the camera pivots are jointed to (null: the vehicle's own).</summary>
        public Rigidbody cameraTarget;

        private void Awake()
        {
            if (vehicle == null) vehicle = GetComponent<VehicleBase>();
        }

        /// <summary>Puts the vehicle's colliders on their layers.</summary>
        public void Apply()
        {
            if (vehicle == null) vehicle = GetComponent<VehicleBase>();
            layerChanger.Apply(vehicle);
        }
    }
}
