using UnityEngine;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// Keeps a coupled trailer's body in proportion to the vehicle that pulls it, so that the joint between them
    /// stays stable: the trailer's inertia is at least the towing vehicle's, scaled by their mass ratio, and the
    /// joint solver sees both bodies with comparable masses.
    /// </summary>
    public static class MatchInertiaHandler
    {
        public static void Setup(VehicleBase trailer, VPVehicleController frontVehicle)
        {
            Rigidbody trailerBody = trailer.cachedRigidbody;
            Rigidbody frontBody = frontVehicle.cachedRigidbody;
            if (trailerBody == null || frontBody == null)
                return;

            float massRatio = trailerBody.mass / frontBody.mass;
            Vector3 matched = frontBody.inertiaTensor * massRatio;
            Vector3 current = trailerBody.inertiaTensor;

            trailerBody.inertiaTensor = new Vector3(
                Mathf.Max(current.x, matched.x),
                Mathf.Max(current.y, matched.y),
                Mathf.Max(current.z, matched.z));
            trailerBody.inertiaTensorRotation = frontBody.inertiaTensorRotation;
        }
    }
}
