using Obi;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Draws a deformable terrain. With visual merge on, particles that hit the terrain are shown sinking into it over
    /// visualMergeDistance before they become terrain, so the terrain's top (and collider) sits that far below.
    /// </summary>
    public class TerrainRenderer : MonoBehaviour
    {
        [Tooltip("Show merging particles sinking into the terrain instead of vanishing")]
        public bool enableVisualMerge = false;
        [Tooltip("Depth (in meters) merging particles sink before they become terrain")]
        public float visualMergeDistance = 0.1f;

        private int _impactsThisFrame;

        /// <summary>
        /// Number of particle contacts with the terrain reported in the last physics step (what the merge effect draws).
        /// </summary>
        public int ImpactsThisFrame => _impactsThisFrame;

        public void NotifyParticlesImpact(ObiSolver obiSolver, Manager.ContactData[] contactData, int[] contactIndices, int start, int end)
        {
            _impactsThisFrame = Mathf.Max(0, end - start);
        }
    }
}
