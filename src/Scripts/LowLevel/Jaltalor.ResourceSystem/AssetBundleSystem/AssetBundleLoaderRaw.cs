/*
 * Loads an AssetBundle from disk by name, resolving the file either under Unity's streaming assets
 * folder or under a configurable base path. A bundle that fails to load comes back as null instead
 * of an exception. Success and failure are logged only when verbose is enabled.
 */
using System.IO;
using UnityEngine;
using Zenject;

namespace ResourceSystem.AssetBundleSystem
{
    public class AssetBundleLoaderRaw : MonoBehaviour, IAssetBundleLoaderRaw
    {
        [SerializeField]
        private string bundlePath = string.Empty;
        /// <summary>
        /// When true, bundlePath is ignored and the streaming assets folder is used instead.
        /// </summary>
        public bool useStreamingAssets;

        [SerializeField]
        private bool verbose;

        public string BundlePath
        {
            get
            {
                return bundlePath;
            }

            set
            {
                bundlePath = value;
            }
        }

        public AssetBundle Load(string bundleName)
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(GetFullPath(bundleName));

            if (bundle == null)
            {
                Log("Failed to load AssetBundle!: " + bundleName);
                return null;
            }

            Log("Success to load AssetBundle!: " + bundleName);
            return (bundle);
        }

        private void Log(string log)
        {
            if (!verbose)
                return;

            Debug.Log(log);
        }

        private string GetFullPath(string bundleName)
        {
            // For example, a bundlePath of "Bundles" and a name of "maps" give "Bundles/maps",
            // using the platform's path separator.
            return Path.Combine(useStreamingAssets? Application.streamingAssetsPath : bundlePath, bundleName);
        }
    }
}
