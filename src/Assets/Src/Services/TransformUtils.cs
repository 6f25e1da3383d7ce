using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Helpers to place transforms in a hierarchy.
    /// </summary>
    public static class TransformUtils
    {
        /// <summary>
        /// Puts child under parent, at the parent's origin and with its rotation.
        /// </summary>
        public static void AddChildAndResetItsLocalPositionAndRotation(Transform parent, Transform child)
        {
            child.SetParent(parent, false);
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Puts child under parent, keeping where it is in the world.
        /// </summary>
        public static void AddChild(Transform parent, Transform child)
        {
            child.SetParent(parent, true);
        }

        /// <summary>
        /// Makes a new empty GameObject of that name under parent, at the parent's origin, and returns its transform.
        /// </summary>
        public static Transform CreateChild(Transform parent, string name)
        {
            Transform child = new GameObject(name).transform;
            AddChildAndResetItsLocalPositionAndRotation(parent, child);
            return child;
        }

        /// <summary>
        /// Puts target where source is in the world, with its rotation.
        /// </summary>
        public static void CopyTransform(Transform target, Transform source)
        {
            target.SetPositionAndRotation(source.position, source.rotation);
        }

        /// <summary>
        /// Finds the first descendant of parent (depth first, parent excluded) with that name; null when none has it.
        /// </summary>
        public static Transform FindChildByName(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }

                Transform found = FindChildByName(child, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Puts the transform at its parent's origin, with its rotation and scale.
        /// </summary>
        public static void ResetLocalTransform(Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Puts the transform under the root GameObject of that name, made when the scene has none, to group the
        /// objects of one kind (e.g. "Environment").
        /// </summary>
        public static void AddTransformTo(this Transform transform, string rootName)
        {
            GameObject root = GameObject.Find(rootName);
            if (root == null)
            {
                root = new GameObject(rootName);
            }

            if (root.transform != transform)
            {
                transform.SetParent(root.transform, true);
            }
        }

        /// <summary>
        /// Destroys every child of the transform (and their hierarchies).
        /// </summary>
        public static void DestroyAllChildrens(Transform transform)
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
