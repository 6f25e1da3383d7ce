using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// State of the objects the traffic service is spawning: network-created obstacles waiting for their place, and
    /// the lane spot chosen for the emergency vehicle being built.
    /// </summary>
    public partial class TrafficService
    {
        /// <summary>Place each network-spawned object goes to, by prefab name (without "(Clone)").</summary>
        private Dictionary<string, TargetTransform> _netSpawningObjects;

        /// <summary>Position and rotation behind the user vehicle chosen for the vehicle being spawned.</summary>
        private Vector3? _targetposition;
        private Quaternion? _targetrotation;
    }
}
