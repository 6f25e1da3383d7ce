using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// Lets the cargo weigh on the suspension: the static sag the load causes on the springs (load weight shared by the
    /// wheels over the spring rate) is taken from the suspension travel of the wheels, down to a minimum. It follows
    /// the cargo it is set up with (the vehicle's own, or the one of the trailer behind).
    /// </summary>
    [System.Serializable]
    public class SuspensionModifier
    {
        const float Gravity = 9.81f;

        [Tooltip("Spring rate of each wheel, N/m.")]
        public float springRate = 150000f;

        [Tooltip("Part of the suspension travel always kept, however heavy the load.")]
        [Range(0f, 1f)]
        public float minTravelRatio = 0.3f;

        private VehicleBase vehicle;
        private ICargo cargo;
        private float[] baseSuspensionDistance;

        public void Setup(VehicleBase vehicleBase, ICargo newCargo)
        {
            if (cargo != null) cargo.OnLoadChanged -= ApplyLoad;

            if (vehicle != vehicleBase || baseSuspensionDistance == null || baseSuspensionDistance.Length != vehicleBase.wheelCount)
            {
                vehicle = vehicleBase;
                baseSuspensionDistance = new float[vehicle.wheelCount];
                for (int i = 0; i < vehicle.wheelCount; i++)
                {
                    VPWheelCollider wheel = vehicle.wheelState[i].wheelCol;
                    baseSuspensionDistance[i] = wheel != null ? wheel.suspensionDistance : 0f;
                }
            }

            cargo = newCargo;
            if (cargo != null) cargo.OnLoadChanged += ApplyLoad;
            ApplyLoad();
        }

        private void ApplyLoad()
        {
            if (vehicle == null || vehicle.wheelCount == 0) return;

            float load = cargo != null ? cargo.LoadWeight : 0f;
            float sag = springRate > 0f ? load * Gravity / vehicle.wheelCount / springRate : 0f;

            for (int i = 0; i < vehicle.wheelCount; i++)
            {
                VPWheelCollider wheel = vehicle.wheelState[i].wheelCol;
                if (wheel == null) continue;
                float baseDistance = baseSuspensionDistance[i];
                wheel.suspensionDistance = Mathf.Max(baseDistance - sag, baseDistance * minTravelRatio);
            }
        }
    }
}
