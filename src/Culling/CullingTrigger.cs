using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// The box of a culling volume; tells whether a camera is inside it.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class CullingTrigger : MonoBehaviour
    {
        private BoxCollider box;

        private BoxCollider Box
        {
            get
            {
                if (box == null)
                    box = GetComponent<BoxCollider>();
                return box;
            }
        }

        /// <summary>
        /// Whether an enabled camera is inside the box.
        /// </summary>
        public bool IsInsideTrigger
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && Contains(camera.transform.position))
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Half of the box's size in world units.
        /// </summary>
        public Vector3 Half()
        {
            return Vector3.Scale(Box.size, transform.lossyScale) * 0.5f;
        }

        public bool Contains(Vector3 point)
        {
            var local = transform.InverseTransformPoint(point) - Box.center;
            var half = Box.size * 0.5f;
            return Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.y) <= half.y && Mathf.Abs(local.z) <= half.z;
        }
    }
}
