// Stand-in for Unity's collision events (not a Unity API: the part of the physics step that sends them): after the
// bodies move, every pair of enabled solid colliders (not triggers, not wheel colliders) of active GameObjects where at
// least one has a non-kinematic rigidbody that detects collisions, of different bodies, and whose world bounds overlap,
// is a contact; OnCollisionEnter is sent when it starts, OnCollisionStay while it lasts and OnCollisionExit when it
// ends, to the behaviours of both colliders' GameObjects (and of their rigidbodies' GameObjects), each with a Collision
// seen from its side: the other collider, the other's velocity less its own, and one contact point at the centre of
// the overlap, its normal pointing out of the other collider along the axis of least overlap (none on exit). Ignored
// collider and layer pairs, and bodies joined by a joint that does not enable collision, make no contact. There is no
// solver: the bodies are not pushed apart.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Collisions
    {
        static Dictionary<(Collider, Collider), (Bounds, Bounds)> contacts = new Dictionary<(Collider, Collider), (Bounds, Bounds)>();

        internal static void Step(List<(Collider collider, Rigidbody body, Bounds bounds)> colliders)
        {
            var solid = colliders.Where(c => !c.collider.isTrigger && !(c.collider is WheelCollider) && (c.body == null || c.body.detectCollisions)).ToList();
            var now = new Dictionary<(Collider, Collider), (Bounds, Bounds)>();
            foreach (var a in solid.Where(c => Dynamic(c.body)))
            {
                foreach (var b in solid)
                {
                    // Each pair once: a moving body with every other collider, two moving bodies only in one order.
                    if (b.body == a.body || (Dynamic(b.body) && b.collider.GetInstanceID() < a.collider.GetInstanceID())) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    if (Physics.GetIgnoreCollision(a.collider, b.collider) || Physics.GetIgnoreLayerCollision(a.collider.gameObject.layer, b.collider.gameObject.layer)) continue;
                    if (Joined(a.body, b.body) || Joined(b.body, a.body)) continue;
                    now[(a.collider, b.collider)] = (a.bounds, b.bounds);
                }
            }

            var previous = contacts;
            contacts = now;
            foreach (var pair in now)
            {
                bool lasting = previous.ContainsKey(pair.Key) || previous.ContainsKey((pair.Key.Item2, pair.Key.Item1));
                SendBoth(pair.Key.Item1, pair.Key.Item2, pair.Value.Item1, pair.Value.Item2, lasting ? "OnCollisionStay" : "OnCollisionEnter");
            }

            foreach (var pair in previous.Keys.Where(p => !now.ContainsKey(p) && !now.ContainsKey((p.Item2, p.Item1)) && Object.IsAlive(p.Item1) && Object.IsAlive(p.Item2)))
            {
                SendBoth(pair.Item1, pair.Item2, null, null, "OnCollisionExit");
            }
        }

        static bool Dynamic(Rigidbody body) => body != null && !body.isKinematic;

        static bool Joined(Rigidbody body, Rigidbody other) =>
            body != null && other != null && body.GetComponents<Joint>().Any(j => j.connectedBody == other && !j.enableCollision);

        static void SendBoth(Collider a, Collider b, Bounds? boundsA, Bounds? boundsB, string message)
        {
            Send(a, b, boundsA, boundsB, message);
            Send(b, a, boundsB, boundsA, message);
        }

        static void Send(Collider self, Collider other, Bounds? selfBounds, Bounds? otherBounds, string message)
        {
            var selfBody = self.attachedRigidbody;
            var otherBody = other.attachedRigidbody;
            var relative = (otherBody != null ? otherBody.velocity : Vector3.zero) - (selfBody != null ? selfBody.velocity : Vector3.zero);
            var points = selfBounds.HasValue ? new[] { Contact(self, other, selfBounds.Value, otherBounds.Value) } : new ContactPoint[0];
            var collision = new Collision(other, relative, Vector3.zero, points);

            var targets = new List<GameObject> { self.gameObject };
            if (selfBody != null && selfBody.gameObject != self.gameObject) targets.Add(selfBody.gameObject);
            foreach (var go in targets)
            {
                // As in Unity, collision events reach disabled behaviours too.
                foreach (var behaviour in go.GetComponents<MonoBehaviour>().ToList())
                {
                    StandIn.Engine.Invoke(behaviour, message, collision);
                }
            }
        }

        static ContactPoint Contact(Collider self, Collider other, Bounds selfBounds, Bounds otherBounds)
        {
            Vector3 min = Vector3.zero, max = Vector3.zero;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                min[i] = Mathf.Max(selfBounds.min[i], otherBounds.min[i]);
                max[i] = Mathf.Min(selfBounds.max[i], otherBounds.max[i]);
                if (max[i] - min[i] < max[axis] - min[axis]) axis = i;
            }

            var overlap = max - min;
            var normal = Vector3.zero;
            normal[axis] = selfBounds.center[axis] >= otherBounds.center[axis] ? 1f : -1f;
            return new ContactPoint((min + max) * 0.5f, normal, self, other, -overlap[axis]);
        }
    }
}
