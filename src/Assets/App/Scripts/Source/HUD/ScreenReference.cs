/*
 * Serializable pairing of an id with an array of prefab paths, editable in the Unity Inspector.
 */
using UnityEngine;

namespace TellaDor
{
    namespace HUD
    {
        [System.Serializable]
        public class ScreenReference
        {
            [SerializeField]
            public string id;
            [SerializeField]
            public string[] prefabPath;
        }
    }
}
