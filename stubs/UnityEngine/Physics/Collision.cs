// Stand-in for Unity's Collision and ContactPoint: the data of a contact passed to OnCollisionEnter/Stay/Exit.
// The physics step's collision events (Collisions) make them; a Collision keeps the values it is made with.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation = 0f)
        {
            this.point = point;
            this.normal = normal;
            this.thisCollider = thisCollider;
            this.otherCollider = otherCollider;
            this.separation = separation;
        }

        public Vector3 point { get; }
        public Vector3 normal { get; }
        public Collider thisCollider { get; }
        public Collider otherCollider { get; }
        public float separation { get; }
    }

    public class Collision
    {
        readonly ContactPoint[] contactPoints;

        public Collision()
            : this(null, Vector3.zero, Vector3.zero, new ContactPoint[0])
        {
        }

        public Collision(Collider collider, Vector3 relativeVelocity, Vector3 impulse, ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.impulse = impulse;
            contactPoints = contacts ?? new ContactPoint[0];
        }

        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public Vector3 impulse { get; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => collider != null ? collider.transform : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public ContactPoint[] contacts => (ContactPoint[])contactPoints.Clone();
        public int contactCount => contactPoints.Length;

        public ContactPoint GetContact(int index) => contactPoints[index];

        public int GetContacts(ContactPoint[] contacts)
        {
            int n = System.Math.Min(contacts.Length, contactPoints.Length);
            System.Array.Copy(contactPoints, contacts, n);
            return n;
        }
    }
}
