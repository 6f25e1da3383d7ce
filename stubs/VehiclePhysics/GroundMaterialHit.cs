// Stand-in for Vehicle Physics Pro's GroundMaterialHit: the ground material last touched by a wheel.
using UnityEngine;

namespace VehiclePhysics
{
    public struct GroundMaterialHit
    {
        public PhysicMaterial physicMaterial;
        public GroundMaterial groundMaterial;
    }
}
