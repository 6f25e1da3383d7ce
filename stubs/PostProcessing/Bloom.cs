// Stand-in for Unity Post Processing Stack v2's Bloom effect settings.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class Bloom : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter { value = 0f };
        public FloatParameter threshold = new FloatParameter { value = 1f };
    }
}
