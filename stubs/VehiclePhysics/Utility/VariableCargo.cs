// Stand-in for Vehicle Physics Pro's Utility VariableCargo: a cargo whose mass goes from unloadedMass to loadedMass
// with load (0 .. 1); the vehicle's Rigidbody gets the cargo mass added.
using UnityEngine;

namespace VehiclePhysics.Utility
{
    public class VariableCargo : VehicleBehaviour
    {
        public float unloadedMass = 0.0f;
        public float loadedMass = 10000.0f;
        [Range(0.0f, 1.0f)] public float load = 0.0f;

        float m_vehicleMass = -1.0f;

        /// <summary>Current cargo mass.</summary>
        public float mass => Mathf.Lerp(unloadedMass, loadedMass, load);

        public override void OnEnableVehicle()
        {
            if (vehicle.cachedRigidbody != null) m_vehicleMass = vehicle.cachedRigidbody.mass;
        }

        public override void OnDisableVehicle()
        {
            if (vehicle.cachedRigidbody != null && m_vehicleMass >= 0.0f) vehicle.cachedRigidbody.mass = m_vehicleMass;
        }

        public override void FixedUpdateVehicle()
        {
            if (vehicle.cachedRigidbody != null && m_vehicleMass >= 0.0f)
                vehicle.cachedRigidbody.mass = m_vehicleMass + mass;
        }
    }
}
