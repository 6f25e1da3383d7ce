/*
 * Atlas proxy that loads through the injected IBundleService: with fromBundles set it uses
 * LoadAsset and queues callers on the shared callback stack, otherwise it uses LoadFromResources.
 * GetAtlas returns the atlas as it stands, which is null until OnLoadCompleted has run. Bundle
 * requests that arrive after the atlas is built are answered at once.
 */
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

            /// <summary>
            /// Marked with [Inject] so that Zenject builds the proxy through the parameterless
            /// constructor.
            /// </summary>
            [Inject]
            public ProxyAtlasFromBundle()
            {
            }

            public ProxyAtlasFromBundle(string prefabPath) : base(prefabPath)
            {
                atlasName = prefabPath;
            }

            // The default atlas loads once the bundle service is injected: it is null while the constructor runs.
            [Inject]
            private void LoadDefault()
            {
                if (atlasName == "Default")
                {
                    // On the bundle path OnLoadCompleted is itself queued as a callback; once the
                    // atlas is built, its call with that atlas only drains whatever remains.
                    GetAtlas(OnLoadCompleted);
                }
            }

            public override Atlas GetAtlas(System.Action<UnityEngine.Object> onAtlasReady)
            {
                if (fromBundles)
                {
                    if (atlasResolvedCallback == null)
                    {
                        atlasResolvedCallback = new Stack();
                    }

                    if (onAtlasReady != null)
                        atlasResolvedCallback.Push(onAtlasReady);

                    if (atlas == null)
                    {
                        bundleService.LoadAsset(atlasName, OnLoadCompleted);
                    }
                    else
                    {
                        // The atlas already exists, so the new callback is answered at once.
                        OnLoadCompleted(atlas);
                    }
                }
                else
                {
                    // On this path onAtlasReady is neither queued nor called; callers get the
                    // atlas only from this or a later return value.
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
