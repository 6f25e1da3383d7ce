using System;

namespace TellaDor.Services
{
    /// <summary>
    /// Cull distance of each of the 32 layers for a mirror camera (Camera.layerCullDistances; 0 = the far plane).
    /// </summary>
    [Serializable]
    public class LogicCameraLayerCullDistances
    {
        public float[] cullDistances = new float[32];
    }
}
