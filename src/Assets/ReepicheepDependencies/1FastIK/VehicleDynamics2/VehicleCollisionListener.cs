using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Added by VehicleRigidbody to the physics vehicle: passes on the collisions its rigidbody takes.
    /// </summary>
    [DisallowMultipleComponent]
    public class VehicleCollisionListener : MonoBehaviour
    {
        public event Action<Collision> OnCollision;

        private void OnCollisionEnter(Collision collision)
        {
            OnCollision?.Invoke(collision);
        }
    }
}
