/*
 * Abstract lazy holder of a sprite Atlas identified by atlasName. Subclasses decide how GetAtlas
 * loads it; asynchronous loads end in OnLoadCompleted, which builds the Atlas from the loaded
 * sprite packer data once and then drains the stack of waiting callbacks. PreCache triggers an
 * eager load only for atlases that don't come from bundles, and Release destroys what was built so
 * that the next GetAtlas loads it again.
 */
using System.Collections;
using UnityEngine;

namespace TellaDor
{
    namespace HUD
    {
        public abstract class ProxyAtlas
        {
            private string _atlasName;

            public string atlasName
            {
                get
                {
                    return _atlasName;
                }
                set
                {
                    _atlasName = value;
                }
            }
            public bool fromBundles;
            protected GameObject atlasGO;
            protected Atlas atlas;
            /// <summary>
            /// Pending Action&lt;Object&gt; callbacks; as a stack, the last one registered is
            /// called first.
            /// </summary>
            protected Stack atlasResolvedCallback;

            public ProxyAtlas()
            {
            }
            
            public ProxyAtlas(string prefabPath)
            {
                atlasName = prefabPath;
            }

            public abstract Atlas GetAtlas(System.Action<UnityEngine.Object> onAtlasReady);

            /// <summary>
            /// Loads without a callback; bundle atlases are left to load on first request.
            /// </summary>
            public void PreCache()
            {
                if (!fromBundles)
                {
                    GetAtlas(null);
                }
            }

            /// <summary>
            /// Clears both references so that a later GetAtlas sees no atlas and loads it again.
            /// </summary>
            public void Release()
            {
                Object.Destroy(atlasGO);
                Object.Destroy(atlas);
                atlasGO = null;
                atlas = null;
            }

            /// <summary>
            /// Null data is ignored. The loaded object must be a SimpleSpritePacker.SPInstance, but
            /// it is only read while no atlas exists, so a call that passes the finished atlas back
            /// in just drains the callbacks.
            /// </summary>
            protected void OnLoadCompleted(UnityEngine.Object data)
            {
                if (ObjectUtil.IsNotNull(data))
                {
                    if (ObjectUtil.IsNull(atlas))
                    {
                        atlas = ScriptableObject.CreateInstance<Atlas>();
                        atlas.SetAtlas(((SimpleSpritePacker.SPInstance)data).sprites);
                    }

                    if (ObjectUtil.IsNotNull(atlasResolvedCallback))
                    {
                        // Each callback is popped before it runs and receives the shared atlas.
                        while (atlasResolvedCallback.Count > 0)
                        {
                            (atlasResolvedCallback.Pop() as System.Action<UnityEngine.Object>)(atlas);
                        }
                    }
                }
            }
        }
    }
}
