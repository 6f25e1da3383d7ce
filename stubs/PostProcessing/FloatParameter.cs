// Stand-in for Unity Post Processing Stack v2's FloatParameter: an overridable float.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class FloatParameter : ParameterOverride<float>
    {
    }
}
