// Stand-in for Unity's AssetBundle and AssetBundleManifest: a bundle file opened from disk (null when the file does
// not exist, as in Unity). Unity's bundle format is not read here, so a bundle holds no assets or scenes except the
// manifest that a bundle folder's main bundle carries, which lists no bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();

        AssetBundle(string path)
        {
            name = Path.GetFileName(path);
            this.path = path;
        }

        internal string path { get; }
        public bool isStreamedSceneAssetBundle => false;

        public static AssetBundle LoadFromFile(string path) => LoadFromFile(path, 0u, 0ul);
        public static AssetBundle LoadFromFile(string path, uint crc) => LoadFromFile(path, crc, 0ul);

        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }

            lock (loaded)
            {
                if (loaded.Any(b => b.path == path))
                {
                    Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }

                var bundle = new AssetBundle(path);
                loaded.Add(bundle);
                return bundle;
            }
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            lock (loaded) return loaded.ToList();
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            lock (loaded) loaded.Clear();
        }

        public bool Contains(string name) => false;
        public string[] GetAllAssetNames() => new string[0];
        public string[] GetAllScenePaths() => new string[0];

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));

        public Object LoadAsset(string name, Type type)
        {
            if (type == typeof(AssetBundleManifest) && name == "AssetBundleManifest") return new AssetBundleManifest { name = name };
            return null;
        }

        public Object[] LoadAllAssets() => new Object[0];
        public T[] LoadAllAssets<T>() where T : Object => new T[0];
        public Object[] LoadAllAssets(Type type) => new Object[0];

        public void Unload(bool unloadAllLoadedObjects)
        {
            lock (loaded) loaded.Remove(this);
        }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() => new string[0];
        public string[] GetAllAssetBundlesWithVariant() => new string[0];
        public string[] GetAllDependencies(string assetBundleName) => new string[0];
        public string[] GetDirectDependencies(string assetBundleName) => new string[0];
        public Hash128 GetAssetBundleHash(string assetBundleName) => default;
    }

    public struct Hash128
    {
        public bool isValid => false;
    }
}
