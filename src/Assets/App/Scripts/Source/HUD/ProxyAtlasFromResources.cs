/*
 * Atlas proxy that builds a new Atlas on every GetAtlas call from all sprites under a Resources
 * path, then calls onAtlasReady at once with that atlas.
 */
using Zenject;
using UnityEngine;

using TellaDor.Services;

namespace TellaDor
{
    namespace HUD
    {
        public class ProxyAtlasFromResources : ProxyAtlas
        {
            [Inject]
            public ProxyAtlasFromResources()
            {
            }

            public ProxyAtlasFromResources(string prefabPath) : base(prefabPath)
            {
            }

            public override Atlas GetAtlas(System.Action<UnityEngine.Object> onAtlasReady)
            {
                atlas = ScriptableObject.CreateInstance<Atlas>();
                // ChangeExtension with null strips the extension, so "UI/icons.png" loads every
                // sprite at "UI/icons".
                atlas.SetAtlas(Resources.LoadAll<Sprite>(System.IO.Path.ChangeExtension(atlasName, null)));
                if (onAtlasReady != null)
                    onAtlasReady(atlas);

                return atlas;
            }
        }
    }
}
