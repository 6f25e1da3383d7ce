// Stand-in for Edy's EdyCommonTools BiasedRatio: bias curves that bend a 0..1 ratio towards 0 (bias < 0.5) or 1
// (bias > 0.5), keeping the sign of the input (Schlick's bias function; bias 0.5 is linear).
using UnityEngine;

namespace EdyCommonTools
{
    public static class BiasedRatio
    {
        public static float BiasedLerpRaw(this float x, float bias)
        {
            float t = Mathf.Clamp01(Mathf.Abs(x));
            bias = Mathf.Clamp(bias, 0.0001f, 0.9999f);
            float result = t / ((1.0f / bias - 2.0f) * (1.0f - t) + 1.0f);
            return x < 0.0f ? -result : result;
        }
    }
}
