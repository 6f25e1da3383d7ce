// Stand-in for Unity's Color (UnityEngine): RGBA float color with Unity's named colors, arithmetic, grayscale, HSVToRGB and Vector4/Color32 conversions.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>, IFormattable
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color blue => new Color(0f, 0f, 1f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color yellow => new Color(1f, 0.921568632f, 0.0156862754f, 1f);
        public static Color cyan => new Color(0f, 1f, 1f, 1f);
        public static Color clear => new Color(0f, 0f, 0f, 0f);

        public float grayscale => 0.299f * r + 0.587f * g + 0.114f * b;

        public static Color operator +(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        public static Color operator -(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
        public static Color operator *(Color a, Color b) => new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
        public static Color operator *(Color a, float b) => new Color(a.r * b, a.g * b, a.b * b, a.a * b);
        public static Color operator *(float b, Color a) => new Color(a.r * b, a.g * b, a.b * b, a.a * b);
        public static Color operator /(Color a, float b) => new Color(a.r / b, a.g / b, a.b / b, a.a / b);

        public static bool operator ==(Color lhs, Color rhs) => (Vector4)lhs == (Vector4)rhs;
        public static bool operator !=(Color lhs, Color rhs) => !(lhs == rhs);

        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static Color HSVToRGB(float H, float S, float V) => HSVToRGB(H, S, V, true);

        // H, S, V normally in [0, 1]; with hdr the result is not clamped to [0, 1] (Unity's algorithm).
        public static Color HSVToRGB(float H, float S, float V, bool hdr)
        {
            Color ret = white;
            if (S == 0f)
            {
                ret.r = V; ret.g = V; ret.b = V;
            }
            else if (V == 0f)
            {
                ret.r = 0f; ret.g = 0f; ret.b = 0f;
            }
            else
            {
                ret.r = 0f; ret.g = 0f; ret.b = 0f;
                float hToFloor = H * 6f;
                int temp = (int)Math.Floor(hToFloor);
                float t = hToFloor - temp;
                float var1 = V * (1f - S);
                float var2 = V * (1f - S * t);
                float var3 = V * (1f - S * (1f - t));
                switch (temp)
                {
                    case 0: ret.r = V; ret.g = var3; ret.b = var1; break;
                    case 1: ret.r = var2; ret.g = V; ret.b = var1; break;
                    case 2: ret.r = var1; ret.g = V; ret.b = var3; break;
                    case 3: ret.r = var1; ret.g = var2; ret.b = V; break;
                    case 4: ret.r = var3; ret.g = var1; ret.b = V; break;
                    case 5: ret.r = V; ret.g = var1; ret.b = var2; break;
                    case 6: ret.r = V; ret.g = var3; ret.b = var1; break;
                    case -1: ret.r = V; ret.g = var1; ret.b = var2; break;
                }
                if (!hdr)
                {
                    ret.r = Mathf.Clamp01(ret.r);
                    ret.g = Mathf.Clamp01(ret.g);
                    ret.b = Mathf.Clamp01(ret.b);
                }
            }
            return ret;
        }

        public override bool Equals(object other) => other is Color c && Equals(c);
        public bool Equals(Color other) => r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        public override int GetHashCode() => ((Vector4)this).GetHashCode();

        public override string ToString() => ToString(null, null);
        public string ToString(string format) => ToString(format, null);
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format)) format = "F3";
            if (formatProvider == null) formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            return string.Format("RGBA({0}, {1}, {2}, {3})", r.ToString(format, formatProvider), g.ToString(format, formatProvider),
                b.ToString(format, formatProvider), a.ToString(format, formatProvider));
        }
    }
}
