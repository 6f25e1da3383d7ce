using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Scene service of the Training Manager editor: restores the items of the exercise template being
    /// edited into the scenery and places new spawn points, triggers, assets and entities where the user clicks.
    /// </summary>
    public interface ITrainingManagerEditorSceneService : ISceneService
    {
        /// <summary>
        /// Arms the next click on the ground to create an item of that type, from prefab (or from the
        /// service's spawn point / trigger prefab when prefab is null).
        /// </summary>
        void CreatePrefabOnClick(TMItemType itemType, GameObject prefab = null);
    }
}
