using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The container spreader of a reach stacker.
    /// </summary>
    public interface ISpreader
    {
        /// <summary>The transform of the moving spreader.</summary>
        Transform GetSpreader();
    }
}
