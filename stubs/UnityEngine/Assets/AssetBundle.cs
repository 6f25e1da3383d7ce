// Stand-in for Unity's AssetBundle and AssetBundleManifest: a bundle file opened by its path (null when there is no
// such file, as in Unity). Unity's bundle format is not read here: what the bundle build writes is what the host
// registers under a bundle's path (its assets and the paths of its scenes, Register); a file on disk that nothing
// registered is a bundle with nothing in it. A bundle folder's main bundle carries its AssetBundleManifest, which lists
// the folder's bundles and what each depends on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        static readonly Dictionary<string, Contents> built = new Dictionary<string, Contents>();

        class Contents
        {
            public Object[] assets;
            public string[] assetPaths;
            public string[] scenePaths;
        }

        readonly Contents contents;

        AssetBundle(string path, Contents contents)
        {
            name = Path.GetFileName(path);
            this.path = path;
            this.contents = contents ?? new Contents { assets = new Object[0], assetPaths = new string[0], scenePaths = new string[0] };
        }

        internal string path { get; }
        public bool isStreamedSceneAssetBundle => contents.scenePaths.Length > 0;

        /// <summary>
        /// Makes the bundle file at the path hold these assets (by their asset paths, e.g. "Assets/Props/Cone.prefab")
        /// and scenes, as the bundle build writes it (not a Unity API: the host's part).
        /// </summary>
        public static void Register(string path, IDictionary<string, Object> assets, IEnumerable<string> scenePaths = null)
        {
            lock (loaded) built[Path.GetFullPath(path)] = new Contents
            {
                assets = assets.Values.ToArray(),
                assetPaths = assets.Keys.Select(k => k.ToLowerInvariant()).ToArray(),
                scenePaths = (scenePaths ?? new string[0]).ToArray()
            };
        }

        public static AssetBundle LoadFromFile(string path) => LoadFromFile(path, 0u, 0ul);
        public static AssetBundle LoadFromFile(string path, uint crc) => LoadFromFile(path, crc, 0ul);

        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            Contents contents = null;
            lock (loaded)
            {
                if (string.IsNullOrEmpty(path) || (!built.TryGetValue(Path.GetFullPath(path), out contents) && !File.Exists(path)))
                {
                    Debug.LogError("Unable to open archive file: " + path);
                    return null;
                }

                if (loaded.Any(b => b.path == path))
                {
                    Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }

                var bundle = new AssetBundle(path, contents);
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

        public bool Contains(string name) => Find(name, typeof(Object)) != null;

        /// <summary>The assets' paths, in lower case as Unity gives them.</summary>
        public string[] GetAllAssetNames() => contents.assetPaths.ToArray();
        public string[] GetAllScenePaths() => contents.scenePaths.ToArray();

        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type) => Find(name, type);

        public Object[] LoadAllAssets() => LoadAllAssets(typeof(Object));
        public T[] LoadAllAssets<T>() where T : Object => LoadAllAssets(typeof(T)).Cast<T>().ToArray();
        public Object[] LoadAllAssets(Type type) => contents.assets.Where(type.IsInstanceOfType).ToArray();

        // An asset by its path or its name, ignoring case (and the extension of a name), as Unity does
        Object Find(string assetName, Type type)
        {
            if (string.IsNullOrEmpty(assetName)) return null;
            for (int i = 0; i < contents.assets.Length; i++)
            {
                string assetPath = contents.assetPaths[i];
                if (type.IsInstanceOfType(contents.assets[i])
                    && (string.Equals(assetPath, assetName, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(Path.GetFileNameWithoutExtension(assetPath), Path.GetFileNameWithoutExtension(assetName), StringComparison.OrdinalIgnoreCase)))
                {
                    return contents.assets[i];
                }
            }

            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            lock (loaded) loaded.Remove(this);
        }
    }

    public class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();

        /// <summary>Lists a bundle of the folder with the bundles it needs (not a Unity API: the bundle build's part).</summary>
        public void AddBundle(string assetBundleName, params string[] bundleDependencies) => dependencies[assetBundleName] = bundleDependencies;

        public string[] GetAllAssetBundles() => dependencies.Keys.ToArray();
        public string[] GetAllAssetBundlesWithVariant() => dependencies.Keys.Where(b => b.Contains('.')).ToArray();

        public string[] GetAllDependencies(string assetBundleName)
        {
            var all = new List<string>();
            var pending = new Queue<string>(GetDirectDependencies(assetBundleName));
            while (pending.Count > 0)
            {
                string bundle = pending.Dequeue();
                if (all.Contains(bundle)) continue;
                all.Add(bundle);
                foreach (var next in GetDirectDependencies(bundle)) pending.Enqueue(next);
            }

            return all.ToArray();
        }

        public string[] GetDirectDependencies(string assetBundleName) => dependencies.TryGetValue(assetBundleName, out var direct) ? direct.ToArray() : new string[0];
        public Hash128 GetAssetBundleHash(string assetBundleName) => default;
    }

    public struct Hash128
    {
        public bool isValid => false;
    }
}
