/*
 * Builds and reads a JSON index of which bundle holds which asset or scene. The first
 * WriteMapInFile loads the manifest bundle from the build output folder and enumerates every
 * bundle it lists. CreateMapElements then opens each bundle, records one element per asset and per
 * scene path, and unloads it again. The result is written to assetBundleMap.json in the same
 * folder. LoadMapFromFile reads that file back and returns null when it does not exist.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace ResourceSystem.AssetBundleSystem
{
    public class AssetBundleMapUtility
    {
        public static void WriteMapInFile<T>(string bundlePath, string manifestPath)
            where T : MapElement, new()
        {
            Debug.Log("Creating AssetBundle Map");
            var assetBundle = LoadAssetBundle(bundlePath, manifestPath);
            // "AssetBundleManifest" is the name Unity gives the manifest object inside a build
            // folder's manifest bundle.
            var manifest = assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            var assetBundleLoader = new System.Func<string, AssetBundle>(
                (bundleName) => { return LoadAssetBundle(bundlePath, bundleName); }
                );
            var elementsList = CreateMapElements<T>(manifest.GetAllAssetBundles(), assetBundleLoader);
            // Unload(true) also destroys the manifest object, so the manifest is read before this
            // line.
            assetBundle.Unload(true);
            WriteMapInFile(elementsList, bundlePath);
        }
        public static void WriteMapInFile<T>(List<T> elements, string bundlePath)
            where T : MapElement
        {
            var mapElements = new MapElementsForJson<T>(elements);
            string mapElementsInString = JsonUtility.ToJson(mapElements, true);

            var path = Path.Combine(bundlePath, "assetBundleMap.json");
            // Overwrites any existing map file at that path.
            using (var sw = new StreamWriter(path))
                sw.Write(mapElementsInString);
            Debug.Log("AssetBundle map created at: "+ path);
        }
        public static List<T> LoadMapFromFile<T>(string bundlePath)
            where T : MapElement
        {
            var path = Path.Combine(bundlePath, "assetBundleMap.json");
            if (!File.Exists(path))
                return null;
            var text = File.ReadAllText(path);
            // JsonUtility cannot take a bare list at the top level, so the list is wrapped in
            // MapElementsForJson for both writing and reading.
            var parsedJson = JsonUtility.FromJson<MapElementsForJson<T>>(text);
            return parsedJson.elements;
        }

        private static AssetBundle LoadAssetBundle(string bundlePath, string bundleName)
        {
            return AssetBundle.LoadFromFile(Path.Combine(bundlePath, bundleName));
        }
        public static List<T> CreateMapElements<T>(string[] allAssetBundles, System.Func<string, AssetBundle> loadMethod)
            where T : MapElement, new()
        {
            var elements = new List<T>();

            var alreadyLoaded = new List<string>();
            foreach (var bundleName in allAssetBundles)
            {
                // Bundles that differ only by variant share one base name. For example, "maps.hd"
                // and "maps.sd" both give "maps", so only the first variant listed is opened. Any
                // name containing a dot is cut at its first dot.
                var nameWithOutVariant = bundleName.Split('.')[0];
                if (!alreadyLoaded.Contains(nameWithOutVariant))
                {
                    AssetBundle bundle = loadMethod(bundleName);
                    alreadyLoaded.Add(nameWithOutVariant);
                    foreach (var assetName in bundle.GetAllAssetNames())
                    {
                        elements.Add(MapElement.Create<T>(bundle, assetName));
                    }

                    foreach (var scenePath in bundle.GetAllScenePaths())
                    {
                        // Scene entries are flagged with true so they can be told apart from asset
                        // entries.
                        elements.Add(MapElement.Create<T>(bundle, scenePath, true));
                    }
                    // Each bundle is released before the next one is loaded, so at most one
                    // content bundle is open at a time.
                    bundle.Unload(true);
                }
            }
            return elements;
        }
    }
}
