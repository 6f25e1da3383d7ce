using TellaDor.Services.DeformableTerrains;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Use this class to project cuts in any terrain being under the geometry of the game object this script belongs to.
    /// NOTE: call the FrameStartupActions() method to apply actual cuts on the affected terrain
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class TerrainModifier : MonoBehaviour {

        /// <summary>
        /// Nothing happens in FrameStartupActions until IsInitialized is set and Manager is
        /// assigned.
        /// </summary>
        [HideInInspector]
        public bool IsInitialized;

        Manager _manager;
        BoxCollider colliderComp;
        DeformableTerrain _underneathTerrain;

        public Manager Manager { set => _manager = value; }

        void Awake()
        {
            colliderComp = GetComponent<BoxCollider>();
        }

        public void FrameStartupActions()
        {
            if (!IsInitialized)
                return;

            // The nearest terrain serves only as a gate. The cut is applied to the colliding
            // terrain.
            _underneathTerrain = _manager.GetNearestTerrain(colliderComp);

            if (_underneathTerrain == null)
                return;

            DeformableTerrain collidingTerrain = _manager.GetCollidingTerrain(colliderComp);

            if (collidingTerrain == null)
                return;

            ActivateAndCutTerrain(collidingTerrain);
        }

        /// <summary>
        /// This method will cut the underlying terrain geometry to follow this object shape.
        /// </summary>
        /// <param name="_underneathTerrain">The terrain to mark as active and cut under this object.</param>
        void ActivateAndCutTerrain(DeformableTerrain _underneathTerrain)
        {
            Vector3 min = colliderComp.bounds.min;
            Vector3 max = colliderComp.bounds.max;

            int minSampleX = _underneathTerrain.GetNearestSampleX(min.x);
            int maxSampleX = _underneathTerrain.GetNearestSampleX(max.x);

            int minSampleZ = _underneathTerrain.GetNearestSampleZ(min.z);
            int maxSampleZ = _underneathTerrain.GetNearestSampleZ(max.z);

            // Casts upward from the terrain base height under each sample, limited to MaxSizeY.
            Ray ray = new Ray(Vector3.zero, Vector3.up);
            float m_maxHeight = _underneathTerrain.MaxSizeY;
            float m_height = _underneathTerrain.transform.position.y;

            for (int i = minSampleX; i <= maxSampleX; ++i)
            {
                for (int j = minSampleZ; j <= maxSampleZ; ++j)
                {
                    Vector3 position = _underneathTerrain.GetPositionFromSample(i, j, true);

                    ray.origin = new Vector3(position.x, m_height, position.z);

                    RaycastHit hit;
                    // Samples whose vertical line misses the collider are left unchanged.
                    if (colliderComp.Raycast(ray, out hit, m_maxHeight))
                    {
                        // protect as active so we can't consider in any way this samples as part of the mass of the terrain.
                        _underneathTerrain.SetSampleStatus(i, j, DeformableTerrain.SampleStatus.Active, true);
                        // Compares the sample's height above the terrain base with where the ray
                        // enters the collider. The cut only lowers terrain and never raises it.
                        // The sample stays Active even when no cut happens.
                        if (position.y - m_height > hit.distance)
                            _underneathTerrain.Cut(i, j, hit.distance,false);
                    }
                }
            }
        }
    }
}
