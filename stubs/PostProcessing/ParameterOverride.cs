// Stand-in for Unity Post Processing Stack v2's ParameterOverride<T>: one overridable value of an effect.
namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
        public bool overrideState;
    }
}
