/*
 * Asset describing one render layer of a logic camera: its type, clear flags, culling mask and
 * render options, plus near and far planes and cull distances for normal and low-visibility
 * conditions.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public class LogicCameraLayer : ScriptableObject
    {
        public string Id;
        public LOGIC_CAMERA_LAYER_TYPE LayerType;
        public CameraClearFlags ClearFlags;
        public LayerMask LayersToRender;
        public bool FlareLayer;
        public bool SMAA;
        public RenderingPath RenderingPath;

        [Space]
        public LogicCameraLayerCullDistanceScriptable CullDistances;
        public LogicCameraLayerCullDistanceScriptable LowVisibilityCullDistances;

        /// <summary>
        /// Range only bounds the inspector slider; LowVisibilityFar has no such bound.
        /// </summary>
        [Range(0, 200)]
        public float Near = 20f;
        [Range(0, 10000)]
        public float Far = 1000f;
        public float LowVisibilityFar = 1000f;
    }
}
