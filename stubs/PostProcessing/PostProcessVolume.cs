// Stand-in for Unity Post Processing Stack v2's PostProcessVolume: a scene component holding the profile of effects it applies.
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }
}
