// Stand-in for Unity Post Processing Stack v2's PostProcessProfile: the list of effect settings; GetSetting returns the one of a type (null if absent).
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T GetSetting<T>() where T : PostProcessEffectSettings
        {
            foreach (var setting in settings)
            {
                if (setting is T typed)
                {
                    return typed;
                }
            }
            return null;
        }
    }
}
