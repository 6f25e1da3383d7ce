/*
 * Keeps two depth-aware caches keyed by string, one for loaded assets and one for loaded bundles,
 * and forwards each call to the matching CacheCollection. Depth changes and current-depth clearing
 * are applied to both collections together, so their depths stay in step. Free empties both
 * collections and resets their depth to zero. Dispose also drops them, so any call after Dispose
 * throws a NullReferenceException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ResourceSystem.AssetBundleSystem
{
    public class Cache
    {
        private CacheCollection<Object> objects;
        private CacheCollection<AssetBundle> assetBundles;

        public Cache()
        {
            objects = new CacheCollection<Object>();
            assetBundles = new CacheCollection<AssetBundle>();
        }
        public bool ContainsObject(string key)
        {
            return objects.ContainsKey(key);
        }
        public bool ContainsAssetBundle(string assetBundleName)
        {
            return assetBundles.ContainsKey(assetBundleName);
        }

        /// <summary>
        /// Both getters throw KeyNotFoundException for an unknown key, so callers check with the
        /// Contains methods first. Reading through them adds to the entry's retrieval count.
        /// </summary>
        public Object GetObject(string objectKey)
        {
            return objects[objectKey];
        }
        public AssetBundle GetAssetBundle(string assetBundleName)
        {
            return assetBundles[assetBundleName];
        }
        /// <summary>
        /// Adding a name that is already present throws; the entry is tagged with the current
        /// depth.
        /// </summary>
        public void AddAssetBundle(string assetBundleName, AssetBundle assetBundle)
        {
            assetBundles.Add(assetBundleName, assetBundle);
        }
        public void RemoveAssetBundle(string assetBundleName)
        {
            assetBundles.Remove(assetBundleName);
        }
        public void AddObject(string objectKey, Object obj)
        {
            objects.Add(objectKey, obj);
        }

        /// <summary>
        /// Reads values without counting retrievals.
        /// </summary>
        public IEnumerable<AssetBundle> AssetBundles()
        {
            return assetBundles.Values;
        }
        public IEnumerable<AssetBundle> AssetBundlesFromCurrentDepth()
        {
            return assetBundles.ValuesFromCurrentDepth;
        }
        public IEnumerable<KeyValuePair<string, AssetBundle>> AssetBundlesWithKey()
        {
            return assetBundles.GetEnumerable();
        }

        public void IncreaseDepth()
        {
            objects.IncreaseDepth();
            assetBundles.IncreaseDepth();
        }

        public void DecreaseDepth()
        {
            objects.DecreaseDepth();
            assetBundles.DecreaseDepth();
        }

        public void ClearObjects()
        {
            objects.Clear();
        }
        public void ClearAssetBundles()
        {
            assetBundles.Clear();
        }
        /// <summary>
        /// Removes entries only; unloading the bundles is left to the caller, as LoadManager does
        /// before calling this.
        /// </summary>
        public void ClearFromCurrentDepth()
        {
            objects.ClearFromCurrentDepth();
            assetBundles.ClearFromCurrentDepth();
        }

        public void Free()
        {
            ClearObjects();
            ClearAssetBundles();
        }
        public void Dispose()
        {
            Free();
            objects = null;
            assetBundles = null;
        }

    }
}
