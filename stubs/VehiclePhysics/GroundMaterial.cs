// Stand-in for Vehicle Physics Pro's GroundMaterial: the properties of a kind of ground (matched by its PhysicMaterial).
using UnityEngine;

namespace VehiclePhysics
{
    [System.Serializable]
    public class GroundMaterial
    {
        public PhysicMaterial physicMaterial;
        public float grip = 1.0f;
        public float drag = 0.0f;
    }
}
