using UnityEngine;

namespace VehicleDynamics
{
    public partial class Blade
    {
        /// <summary>
        /// Size of the blade (width along x, height along y, thickness along z), metres.
        /// </summary>
        [SerializeField]
        Vector3 size = new Vector3(1.5f, 0.8f, 0.1f);

        /// <summary>
        /// Centre of the blade from its pivot (the pivot is at the joint, at one end and at the bottom).
        /// </summary>
        Vector3 offset;
    }
}
