// Stand-in for Unity Post Processing Stack v2's MotionBlur effect settings (only its enabled switch is used here).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class MotionBlur : PostProcessEffectSettings
    {
    }
}
