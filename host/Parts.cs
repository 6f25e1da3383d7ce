using UnityEngine;

namespace Host
{
    /// <summary>
    /// The children that the host's prefab builders hang under an object: a UI element (with its RectTransform), a part
    /// of a 3D object, and a part at a local position.
    /// </summary>
    internal static class Parts
    {
        /// <summary>A UI element under the parent.</summary>
        public static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.AddComponent<RectTransform>();
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        /// <summary>A part of the parent at the local position given.</summary>
        public static Transform Child(GameObject parent, string name, Vector3 localPosition)
        {
            var child = Part(parent, name).transform;
            child.localPosition = localPosition;
            return child;
        }

        /// <summary>A part of a 3D object.</summary>
        public static GameObject Part(GameObject parent, string name)
        {
            var part = new GameObject(name);
            part.transform.SetParent(parent.transform, false);
            return part;
        }
    }
}
