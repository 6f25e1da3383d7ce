using UnityEngine;

namespace minimap
{
    /// <summary>
    /// The minimap of the scene: the camera that films the map from above, where the minimap items place their icons.
    /// </summary>
    public class LogicMinimap : MonoBehaviour
    {
        [Tooltip("Camera that renders the minimap")]
        [SerializeField]
        private Camera minimapCamera;

        public Camera MinimapCamera { get => minimapCamera; set => minimapCamera = value; }
    }
}
