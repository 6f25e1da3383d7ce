using Zenject;
using UnityEngine;
using System.Collections;

using TellaDor.Services;

namespace TellaDor
{
    namespace HUD
    {
        public class ProxyAtlasFromBundle : ProxyAtlas
        {
            [Inject]
            public IBundleService bundleService;

            [Inject]
            public ProxyAtlasFromBundle()
            {
            }

            public ProxyAtlasFromBundle(string prefabPath) : base(prefabPath)
            {
                atlasName = prefabPath;
                if (prefabPath == "Default")
                {
                    GetAtlas(OnLoadCompleted);
                }
            }

            /// <summary>
            /// Returns null until a load has completed, so callers in bundle mode should wait for
            /// the callback.
            /// </summary>
            public override Atlas GetAtlas(System.Action<UnityEngine.Object> onAtlasReady)
            {
                if (fromBundles)
                {
                    if (atlasResolvedCallback == null)
                    {
                        atlasResolvedCallback = new Stack();
                    }

                    atlasResolvedCallback.Push(onAtlasReady);

                    // Another load starts only while no atlas exists. Callbacks queued meanwhile
                    // are run by OnLoadCompleted.
                    if (atlas == null)
                    {
                        bundleService.LoadAsset(atlasName, OnLoadCompleted);
                    }
                }
                else
                {
                    // In Resources mode, onAtlasReady is not queued and is never called from here.
                    if (atlas == null)
                    {
                        bundleService.LoadFromResources(atlasName, OnLoadCompleted);
                    }
                }

                return atlas;
            }
        }
    }
}
