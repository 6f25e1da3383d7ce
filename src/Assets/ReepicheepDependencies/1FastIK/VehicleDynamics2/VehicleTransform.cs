using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>Where the physics vehicle is and where it points.</summary>
    public class VehicleTransform : IVehicleTransform, IVehiclePhysicsReliant
    {
        private VehicleBase vehicle;

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicle = vehicleBase;
        }

        public Transform Transform => vehicle.transform;

        public Vector3 Position => vehicle.transform.position;

        public Vector3 Forward => vehicle.transform.forward;
    }
}
