// Stand-in for Unity's DynamicGI: the realtime global illumination state; nothing is baked or lit here, so the lighting is always converged.
namespace UnityEngine
{
    public static class DynamicGI
    {
        public static bool isConverged => true;
    }
}
