using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    public partial class ParticleMerger {
        // World position of the terrain's origin: particle positions are taken to the terrain's local space with it.
        Vector3 _terrainPosition;
    }
}
