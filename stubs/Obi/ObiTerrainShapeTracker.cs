// Stand-in for Obi's ObiTerrainShapeTracker: tracks a TerrainCollider's heightfield; UpdateHeightData marks it dirty for the next update.
using UnityEngine;

namespace Obi
{
    public class ObiTerrainShapeTracker : ObiShapeTracker
    {
        private readonly TerrainCollider _collider;
        private bool _heightDataDirty;

        public ObiTerrainShapeTracker(TerrainCollider collider)
        {
            _collider = collider;
        }

        public bool HeightDataDirty { get { return _heightDataDirty; } }

        public void UpdateHeightData()
        {
            _heightDataDirty = true;
        }

        public override bool UpdateIfNeeded()
        {
            _heightDataDirty = false;
            return base.UpdateIfNeeded();
        }
    }
}
