// Stand-in for Unity Post Processing Stack v2's BoolParameter: an overridable bool.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class BoolParameter : ParameterOverride<bool>
    {
    }
}
