// Stand-in for Obi's ObiCollisionMaterial: friction/stickiness values for a collider.
using UnityEngine;

namespace Obi
{
    public class ObiCollisionMaterial : ScriptableObject
    {
        public float dynamicFriction = 0.3f;
        public float staticFriction = 0.3f;
        public float stickiness;
    }
}
