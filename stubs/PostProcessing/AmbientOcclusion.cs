// Stand-in for Unity Post Processing Stack v2's AmbientOcclusion effect settings.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class AmbientOcclusion : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter { value = 0f };
        public FloatParameter thicknessModifier = new FloatParameter { value = 1f };
    }
}
