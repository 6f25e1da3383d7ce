using UnityEngine;

namespace Tellador.DynamicObject.Descriptors
{
    /// <summary>
    /// Describes a dynamic object the trainee or the instructor can place in the scenery (cargo props such as
    /// pallets, reels or cones): the name of the prefab that builds it, and the menu icons (paths under the
    /// icon folder) shown for it, normal and selected.
    /// </summary>
    public abstract class BaseDynamicObjectDescriptor : MonoBehaviour
    {
        public abstract string PrefabName { get; }

        public string IconName
        {
            get { return GetIconName(); }
        }

        public string IconSelectedName
        {
            get { return GetIconSelectedName(); }
        }

        protected abstract string GetIconName();

        protected abstract string GetIconSelectedName();
    }
}
