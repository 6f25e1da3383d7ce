// Stand-in for Unity's trigger events (not a Unity API: the part of the physics step that sends them): after the
// bodies move, every pair of enabled colliders of active GameObjects where one is a trigger and one has a rigidbody,
// and whose world bounds overlap, is a contact; OnTriggerEnter is sent when it starts, OnTriggerStay while it lasts
// and OnTriggerExit when it ends, to the behaviours of both colliders' GameObjects (and of their rigidbodies'
// GameObjects). Ignored collider and layer pairs make no contact.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Triggers
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>The enabled colliders of the scene with their rigidbodies and world bounds, taken once a step.</summary>
        internal static List<(Collider collider, Rigidbody body, Bounds bounds)> Colliders() =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled)
                .Select(c => (collider: c, body: c.attachedRigidbody, bounds: c.bounds)).ToList();

        internal static void Step(List<(Collider collider, Rigidbody body, Bounds bounds)> colliders)
        {
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders.Where(c => c.collider.isTrigger))
            {
                foreach (var b in colliders)
                {
                    // Each pair once: a trigger with every other collider, two triggers only in one order.
                    if (b.collider == a.collider || (b.collider.isTrigger && b.collider.GetInstanceID() < a.collider.GetInstanceID())) continue;
                    if (a.body == null && b.body == null) continue;
                    if (a.body != null && a.body == b.body) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    if (Physics.GetIgnoreCollision(a.collider, b.collider) || Physics.GetIgnoreLayerCollision(a.collider.gameObject.layer, b.collider.gameObject.layer)) continue;
                    now.Add(a.collider.GetInstanceID() < b.collider.GetInstanceID() ? (a.collider, b.collider) : (b.collider, a.collider));
                }
            }

            var previous = contacts;
            contacts = now;
            foreach (var pair in now) Send(pair, previous.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in previous.Where(p => !now.Contains(p) && Object.IsAlive(p.Item1) && Object.IsAlive(p.Item2))) Send(pair, "OnTriggerExit");
        }

        static void Send((Collider, Collider) pair, string message)
        {
            Send(pair.Item1, pair.Item2, message);
            Send(pair.Item2, pair.Item1, message);
        }

        internal static void Send(Collider self, Collider other, string message)
        {
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
            {
                foreach (var behaviour in go.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList())
                {
                    StandIn.Engine.Invoke(behaviour, message, other);
                }
            }
        }
    }
}
