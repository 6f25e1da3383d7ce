/*
 * Holds a debug toggle, a radius range and a private list of culling spheres, and defines no
 * behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core.CullingSystem
{
    public class CullingBakeDebugger : MonoBehaviour
    {
        public bool debug = false;
        public float minRadius;
        public float maxRadius;

        private bool prevDebug = false;
        private List<CullingSphere> cullingSpheres = new List<CullingSphere>();
    }
}
