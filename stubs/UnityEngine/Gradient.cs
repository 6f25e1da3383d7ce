// Stand-in for Unity's Gradient (UnityEngine): color and alpha keys blended linearly by Evaluate, with GradientColorKey and GradientAlphaKey (not used by src today).
using System;

namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        GradientColorKey[] m_ColorKeys;
        GradientAlphaKey[] m_AlphaKeys;

        // Like Unity: white, fully opaque, from time 0 to 1.
        public Gradient()
        {
            m_ColorKeys = new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
            m_AlphaKeys = new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        }

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            set => m_ColorKeys = Sorted(value, k => k.time);
        }

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_AlphaKeys.Clone();
            set => m_AlphaKeys = Sorted(value, k => k.time);
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        // Color at time in [0, 1]: rgb from the color keys, alpha from the alpha keys, each interpolated linearly.
        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                int i = Segment(m_ColorKeys.Length, k => m_ColorKeys[k].time, time, out float t);
                Color a = m_ColorKeys[i].color;
                Color b = m_ColorKeys[Math.Min(i + 1, m_ColorKeys.Length - 1)].color;
                c.r = a.r + (b.r - a.r) * t;
                c.g = a.g + (b.g - a.g) * t;
                c.b = a.b + (b.b - a.b) * t;
            }
            if (m_AlphaKeys.Length > 0)
            {
                int i = Segment(m_AlphaKeys.Length, k => m_AlphaKeys[k].time, time, out float t);
                float a = m_AlphaKeys[i].alpha;
                float b = m_AlphaKeys[Math.Min(i + 1, m_AlphaKeys.Length - 1)].alpha;
                c.a = a + (b - a) * t;
            }
            return c;
        }

        // Index of the key starting the segment holding time, and the fraction t within it (0 outside the keys).
        static int Segment(int count, Func<int, float> timeOf, float time, out float t)
        {
            t = 0f;
            if (time <= timeOf(0)) return 0;
            if (time >= timeOf(count - 1)) return count - 1;
            int i = 0;
            while (i + 1 < count && timeOf(i + 1) <= time) i++;
            float t0 = timeOf(i), t1 = timeOf(i + 1);
            t = t1 > t0 ? (time - t0) / (t1 - t0) : 0f;
            return i;
        }

        static T[] Sorted<T>(T[] keys, Func<T, float> timeOf)
        {
            if (keys == null) return new T[0];
            var copy = (T[])keys.Clone();
            // Stable insertion sort by time.
            for (int i = 1; i < copy.Length; i++)
            {
                T k = copy[i];
                int j = i - 1;
                while (j >= 0 && timeOf(copy[j]) > timeOf(k)) { copy[j + 1] = copy[j]; j--; }
                copy[j + 1] = k;
            }
            return copy;
        }
    }
}
