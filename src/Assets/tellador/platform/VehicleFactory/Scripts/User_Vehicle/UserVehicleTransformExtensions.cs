using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.Vehicles {
    /// <summary>
    /// Extension forms of the hierarchy helpers that the user vehicles use while they assemble their pieces.
    /// </summary>
    public static class UserVehicleTransformExtensions {
        /// <summary>Puts child under parent, keeping where it is in the world.</summary>
        public static void AddChild(this Transform parent, Transform child) {
            TransformUtils.AddChild(parent, child);
        }

        /// <summary>Puts child under parent, at the parent's origin and with its rotation.</summary>
        public static void AddChildAndResetItsLocalPositionAndRotation(this Transform parent, Transform child) {
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(parent, child);
        }

        /// <summary>The components of the transform and its children (inactive ones too) that implement T.</summary>
        public static T[] GetInterfacesInChildren<T>(this Transform transform) where T : class {
            var found = new List<T>();
            foreach (var component in transform.GetComponentsInChildren<Component>(true)) {
                var t = component as T;
                if (t != null) {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }
    }
}
