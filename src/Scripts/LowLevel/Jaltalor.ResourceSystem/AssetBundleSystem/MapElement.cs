using System;
using UnityEngine;

namespace ResourceSystem.AssetBundleSystem
{
    /// <summary>
    /// One entry of the asset-bundle map: an asset (or scene) path and the bundle, without variant, that holds it.
    /// </summary>
    [Serializable]
    public class MapElement
    {
        public string bundleName = string.Empty;
        public string path = string.Empty;
        public bool isScene;

        public static T Create<T>(AssetBundle bundle, string assetName, bool isScene = false)
            where T : MapElement, new()
        {
            var element = new T();
            element.bundleName = bundle.name.Split('.')[0];
            element.path = assetName;
            element.isScene = isScene;
            return element;
        }

        /// <summary>
        /// The name the asset or scene is asked by: its file name without extension.
        /// </summary>
        public string ShortName => System.IO.Path.GetFileNameWithoutExtension(path);

        /// <summary>
        /// Whether this entry is the asset or scene asked for, by full path or by file name (ignoring case, as Unity does).
        /// </summary>
        public bool Matches(string name)
        {
            if (string.IsNullOrEmpty(name))
                return false;
            return string.Equals(path, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(ShortName, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(System.IO.Path.GetFileName(path), name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
