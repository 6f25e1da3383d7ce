// Stand-in for Unity Post Processing Stack v2's PostProcessEffectSettings: base of every effect, with its enabled switch.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter { value = true };
    }
}
