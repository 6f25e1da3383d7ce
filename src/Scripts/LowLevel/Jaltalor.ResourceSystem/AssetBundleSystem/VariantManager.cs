using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace ResourceSystem.AssetBundleSystem
{
    /// <summary>
    /// The variants of the bundles that this installation loads (e.g. "hd"): a bundle asked for by its name is loaded in
    /// the first of them that the manifest has ("name.hd"), else as it is named; a bundle can be loaded when the
    /// manifest lists it.
    /// </summary>
    public class VariantManager : MonoBehaviour, IVariantManager
    {
        [SerializeField]
        private List<string> activeVariants = new List<string>();

        [Inject]
        private IManifestManager manifestManager;

        public string RemapVariantName(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName) || bundleName.Contains('.'))
                return bundleName;

            string[] withVariant = manifestManager.GetAllAssetBundlesWithVariant();
            foreach (var variant in activeVariants)
            {
                string candidate = bundleName + "." + variant;
                if (withVariant.Contains(candidate))
                    return candidate;
            }

            return bundleName;
        }

        public bool HasVariantAvailable(string bundleName)
        {
            return !string.IsNullOrEmpty(bundleName) && manifestManager.GetAllAssetBundles().Contains(bundleName);
        }
    }
}
