// Stand-in for Unity's Random (UnityEngine): static xorshift128 generator, seeded like Unity, with Range, value and the unit-shape samplers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly object s_Lock = new object();
        static uint s0, s1, s2, s3;
        static int s_Seed;

        static Random()
        {
            InitState(Environment.TickCount ^ Guid.NewGuid().GetHashCode());
        }

        // Seeds the generator the way Unity does (xorshift128 state from a 1812433253 linear recurrence).
        public static void InitState(int seed)
        {
            lock (s_Lock)
            {
                s_Seed = seed;
                s0 = (uint)seed;
                s1 = s0 * 1812433253u + 1u;
                s2 = s1 * 1812433253u + 1u;
                s3 = s2 * 1812433253u + 1u;
            }
        }

        [Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
        public static int seed
        {
            get => s_Seed;
            set => InitState(value);
        }

        static uint NextUInt()
        {
            lock (s_Lock)
            {
                uint t = s0 ^ (s0 << 11);
                s0 = s1; s1 = s2; s2 = s3;
                s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
                return s3;
            }
        }

        // Uniform in [0, 1], both ends included.
        static float NextFloat() => (NextUInt() & 0x7FFFFFu) / 8388607f;

        public static float value => NextFloat();

        // Float in [minInclusive, maxInclusive].
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = NextFloat();
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // Int in [minInclusive, maxExclusive); min if both are equal; (max, min] when max < min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                uint span = (uint)((long)maxExclusive - minInclusive);
                return (int)(minInclusive + (long)(NextUInt() % span));
            }
            if (minInclusive > maxExclusive)
            {
                uint span = (uint)((long)minInclusive - maxExclusive);
                return (int)(minInclusive - (long)(NextUInt() % span));
            }
            return minInclusive;
        }

        // Uniform point inside (or on) the unit sphere.
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 dir = onUnitSphere;
                float r = (float)Math.Pow(NextFloat(), 1.0 / 3.0);
                return dir * r;
            }
        }

        // Uniform point on the unit sphere.
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float phi = Range(0f, 2f * Mathf.PI);
                float rxy = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(rxy * (float)Math.Cos(phi), rxy * (float)Math.Sin(phi), z);
            }
        }

        // Uniform point inside (or on) the unit circle.
        public static Vector2 insideUnitCircle
        {
            get
            {
                float phi = Range(0f, 2f * Mathf.PI);
                float r = (float)Math.Sqrt(NextFloat());
                return new Vector2(r * (float)Math.Cos(phi), r * (float)Math.Sin(phi));
            }
        }

        // Uniformly distributed random rotation.
        public static Quaternion rotation
        {
            get
            {
                // Shoemake's method: uniform over SO(3).
                double u1 = NextFloat(), u2 = NextFloat() * 2.0 * Math.PI, u3 = NextFloat() * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }
}
