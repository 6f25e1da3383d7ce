// Stand-in for Unity's WheelHit: the contact of a wheel with the ground, as a wheel collider reports it (plain values).
namespace UnityEngine
{
    public struct WheelHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public Vector3 forwardDir;
        public Vector3 sidewaysDir;
        public float force;
        public float forwardSlip;
        public float sidewaysSlip;
    }
}
