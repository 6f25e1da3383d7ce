// Stand-in for Obi's ObiCollider: makes a Unity Collider visible to the particle solver; terrains get an ObiTerrainShapeTracker.
using UnityEngine;

namespace Obi
{
    public class ObiCollider : ObiColliderBase
    {
        protected override ObiShapeTracker CreateTracker()
        {
            TerrainCollider terrainCollider = GetComponent<TerrainCollider>();
            if (terrainCollider != null)
                return new ObiTerrainShapeTracker(terrainCollider);
            return new ObiShapeTracker();
        }
    }
}
