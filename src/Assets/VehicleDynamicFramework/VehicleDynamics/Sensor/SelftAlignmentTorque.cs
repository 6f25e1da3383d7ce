/*
 * Estimates a steering self-alignment value from a vehicle's grounded steerable wheels. Each
 * WheelData compares the longitudinal slip speed at two points half a logical tire width either
 * side of the contact point and scales the difference by wheel load; Sample sums these, scales by
 * the mean grip of the contributing wheels and by forceIntensity, then applies a biased curve.
 * Wheel entries are created in SetVehiclePhysics, so Sample yields zero until that has run.
 */
using System.Collections.Generic;
using System.Linq;
using EdyCommonTools;
using UnityEngine;
using UtilsExtensions.Common;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    [System.Serializable]
    public class SelftAlignmentTorque : ISensor, IVehiclePhysicsReliant
    {
        private VehicleBase vehicle;
        [HideInInspector]
        public float normalizedSelfAlignment;
        [HideInInspector]
        public float rawSelfAlignment;

        public float logicalTireWidth = 0.3f;
        [Range(0, 2.0f)]
        public float weightIntensity = 1.5f;
        [Range(0, 1.0f)]
        public float nonLinearBias = 0.7f;
        [Range(0,  2.0f)]
        public float forceIntensity = 1;


        private List<WheelData> wheelsData=new List<WheelData>();

        public void Sample()
        {
            wheelsData.ForEach(w => w.ComputeAligmentTorque(logicalTireWidth, weightIntensity));

            var total = 0f;
            var gripRatio = 0f;
            for (var idx = 0; idx < wheelsData.Count; idx++)
            {
                total += wheelsData[idx].selfAlignmentTorque;
                gripRatio += wheelsData[idx].gripRatio;
            }

            // Non-contributing wheels reset their grip to zero, so the sum already holds only
            // contributing wheels and dividing by their count gives the mean. Two wheels with grip
            // 1 and 0.8 and torques 0.2 and 0.1 give 0.3 × forceIntensity 1 × 0.9 = 0.27. With
            // none contributing, grip stays 0 and the result is 0.
            var numSteerableWheels = wheelsData.Count(w => w.IsSteerable());
            if (numSteerableWheels>0)
                gripRatio /= numSteerableWheels;
            rawSelfAlignment = total * forceIntensity * gripRatio;

            normalizedSelfAlignment = rawSelfAlignment.BiasedLerpRaw(nonLinearBias);
        }


        [System.Serializable]
        public class WheelData
        {
            public float selfAlignmentTorque;
            public float weightRatio;
            public float gripRatio;

            private readonly VehicleBase vehicle;
            private readonly int wheelIndex;

            public WheelData(VehicleBase vehicle, int wheelIndex)
            {
                this.wheelIndex = wheelIndex;
                this.vehicle = vehicle;
                Reset();
            }

            private VehicleBase.WheelState WheelState => vehicle.wheelState[wheelIndex];

            public bool IsSteerable()
            {
                // A wheel contributes only while it is both on the ground and steerable.
                return WheelState.grounded && WheelState.steerable;
            }

            public void ComputeAligmentTorque(float logicalTireWidth,float weightIntensity)
            {
                if (IsSteerable())
                {
                    var wState = WheelState;

                    var p = wState.wheelCol.visualHit.point;
                    var dirVec = wState.hit.sidewaysDir * (logicalTireWidth*0.5f);
                    var pa = p-dirVec;
                    var pb = p+dirVec;

                    var paVel = wState.wheelCol.GetTangentVelocity(pa, wState.hit.normal, wState.hit.collider.attachedRigidbody);
                    var pbVel = wState.wheelCol.GetTangentVelocity(pb, wState.hit.normal, wState.hit.collider.attachedRigidbody);
                                                                                                               
                     // Each edge's slip speed is its ground speed along the forward direction
                     // minus the rim speed, angular velocity times radius; the difference between
                     // the two edges feeds the torque below.
                     var va = Vector3.Dot(wState.hit.forwardDir, paVel) - wState.angularVelocity * wState.wheelCol.radius;
                     var vb = Vector3.Dot(wState.hit.forwardDir, pbVel) - wState.angularVelocity * wState.wheelCol.radius;

                    gripRatio = wState.groundMaterial != null ? wState.groundMaterial.grip : 1;
                    weightRatio = wState.normalizedLoad;
                    selfAlignmentTorque = wState.normalizedLoad * weightIntensity *(vb - va);
                }
                else
                {
                    Reset();
                }
            }

            private void Reset()
            {
                selfAlignmentTorque = 0;
                weightRatio = 0;
                gripRatio = 0;
            }
        }

        public void SetVehiclePhysics(VehicleBase v)
        {
            
            vehicle = v;
            // The list is rebuilt only when the wheel count changes; otherwise the existing
            // entries are kept, and each still reads the vehicle it was built with.
            if (vehicle.wheelState.Length != wheelsData.Count) InitializeWheelData();
        }


        private void InitializeWheelData()
        {
            wheelsData=new List<WheelData>(vehicle.wheelState.Length);
            // Capacity equals the wheel count given to the constructor, so one entry is made per
            // wheel index.
            for (int i = 0; i < wheelsData.Capacity; i++)
            {
                var wd = new WheelData(vehicle, i);
                wheelsData.Add(wd);
            }
        }
    }
}
