using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Cull distance of each of the 32 layers, given to the cameras of a logic camera layer.
    /// </summary>
    public class LogicCameraLayerCullDistanceScriptable : ScriptableObject
    {
        public float[] cullDistances = new float[32];
    }
}
