/*
 * Serializable pairing of an id with a single prefab path, editable in the Unity Inspector.
 */
using UnityEngine;

namespace TellaDor
{
    namespace HUD
    {
        [System.Serializable]
        public class ResourceReference
        {
            [SerializeField]
            public string id;
            [SerializeField]
            public string prefabPath;
        }
    }
}
