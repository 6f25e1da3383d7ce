// Stand-in for Unity Post Processing Stack v2's ColorGrading effect settings.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter temperature = new FloatParameter { value = 0f };
        public FloatParameter postExposure = new FloatParameter { value = 0f };
        public FloatParameter saturation = new FloatParameter { value = 0f };
        public FloatParameter contrast = new FloatParameter { value = 0f };
    }
}
