using UnityEngine;
using System.Collections.Generic;

namespace TrainingManager
{
    /// <summary>
    /// A menu node: Sublists nest further submenus, and list holds this node's entries.
    /// </summary>
    [System.Serializable]
    public class AssetsList : ScriptableObject
    {
        public Sprite Icon; // Editor: Icono que irá en el submenu de trainingManager que contendrá los assets
        public string Description; // Editor: Descripcion del submenu de trainingManager que contendrá los assets
        public List<AssetsList> Sublists; // Editor: Lista de submenús si los hubiera
        public List<ScriptableUI> list;  
    };

    /// <summary>
    /// One menu entry: its name, normal and hover icons, and the prefab it refers to.
    /// </summary>
    [System.Serializable]
    public class ScriptableUI : ScriptableObject
    {
        public string Name;
        public bool ForceToRoadCollider;
        public Sprite MenuIconNormal;
        public Sprite MenuIconHover;
        public GameObject Prefab;
    };
}
