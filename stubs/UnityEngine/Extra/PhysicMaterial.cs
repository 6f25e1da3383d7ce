// Stand-in for Unity's PhysicMaterial: a physics surface asset (the grounds a scenery allows, a collider's
// material); here only its name, since no physics engine reads it.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial()
        {
        }

        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }
}
