// Stand-in for Unity's Resources: assets are what the host registers under a path (prefabs it builds in code,
// text files it reads from the checkout); Load returns them, or null when there is none.
using UnityEngine.StandIn;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Registers an asset under a Resources path (not a Unity API: the host's part).</summary>
        public static void Register(string path, Object asset) => assets[Normalize(path)] = asset;

        /// <summary>Makes an empty prefab (a dormant GameObject) and registers it under the path.</summary>
        public static GameObject CreatePrefab(string path)
        {
            var building = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                var go = new GameObject(path.Split('/').Last());
                Register(path, go);
                return go;
            }
            finally
            {
                Engine.BuildingAsset = building;
            }
        }

        static string Normalize(string path) => path.Replace('\\', '/').Trim('/');

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path != null && assets.TryGetValue(Normalize(path), out var asset))
            {
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            }

            return null;
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { asset = Load(path, type), isDone = true };

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var prefix = Normalize(path);
            return assets.Where(a => (prefix.Length == 0 || a.Key == prefix || a.Key.StartsWith(prefix + "/")) && systemTypeInstance.IsInstanceOfType(a.Value))
                .Select(a => a.Value).ToArray();
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindObjectsOfType<T>(true);
    }
}
