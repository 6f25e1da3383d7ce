using System;
using System.Collections.Generic;

namespace ResourceSystem.AssetBundleSystem
{
    /// <summary>
    /// The asset-bundle map as JsonUtility writes and reads it (it cannot serialize a bare list).
    /// </summary>
    [Serializable]
    public class MapElementsForJson<T>
        where T : MapElement
    {
        public List<T> elements = new List<T>();

        public MapElementsForJson()
        {
        }

        public MapElementsForJson(List<T> elements)
        {
            this.elements = elements;
        }
    }
}
