namespace TellaDor.Services
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Keeps the SceneryData of the scenery that is loaded: the one that the last loaded scenery scene brought.
    /// </summary>
    [Serializable]
    public class SceneryDataManager
    {
        private SceneryData current;

        /// <summary>
        /// The SceneryData of the loaded scenery, or null when none is loaded.
        /// </summary>
        public SceneryData Current
        {
            get { return current != null ? current : null; }
        }

        /// <summary>
        /// Looks for the SceneryData in the loaded scenes. Sub-scenes (lighting, occlusion...) bring none,
        /// so the one already found stays until a scenery brings another.
        /// </summary>
        public void FindSceneryData()
        {
            SceneryData[] found = UnityEngine.Object.FindObjectsOfType<SceneryData>();
            if (found.Length > 0)
            {
                current = found[found.Length - 1];
            }
        }
    }
}
