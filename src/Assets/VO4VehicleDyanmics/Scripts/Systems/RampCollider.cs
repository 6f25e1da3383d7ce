using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Collider of a moving part (a loading ramp, a shovel) that tells whether it is touching something solid (not a sensor's
    /// trigger volume) other than its own vehicle, and which transform the part's controller moves.
    /// </summary>
    public class RampCollider : MonoBehaviour
    {
        [Tooltip("The transform moved by the controller; this one if not set.")]
        [SerializeField] private Transform rampTransform;

        private readonly HashSet<Collider> contacts = new HashSet<Collider>();

        public Transform RampTransform => rampTransform != null ? rampTransform : transform;

        public bool IsColliding
        {
            get
            {
                contacts.RemoveWhere(c => c == null || !c.gameObject.activeInHierarchy);
                return contacts.Count > 0;
            }
        }

        private void OnCollisionEnter(Collision collision)
        {
            Add(collision.collider);
        }

        private void OnCollisionExit(Collision collision)
        {
            contacts.Remove(collision.collider);
        }

        private void OnTriggerEnter(Collider other)
        {
            Add(other);
        }

        private void OnTriggerExit(Collider other)
        {
            contacts.Remove(other);
        }

        private void OnDisable()
        {
            contacts.Clear();
        }

        private void Add(Collider other)
        {
            if (other == null || other.isTrigger || other.transform.root == transform.root) return;
            contacts.Add(other);
        }
    }
}
