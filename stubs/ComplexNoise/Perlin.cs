// Stand-in for the ComplexNoise library's Perlin: a serializable 1D Perlin noise generator sampled over time
// (Update(time) sets value to amplitude * fractal Perlin noise in [0, 1] at time * frequency + offset).
using System;

namespace ComplexNoise
{
    [Serializable]
    public class Perlin
    {
        /// <summary>Scale of value: value lies in [0, amplitude].</summary>
        public float amplitude = 1f;

        /// <summary>Noise cycles per second of the time given to Update.</summary>
        public float frequency = 1f;

        /// <summary>Octaves summed (each twice the frequency and half the weight of the previous one).</summary>
        public int octaves = 1;

        /// <summary>Shift along the noise, so generators fed the same time differ.</summary>
        public float offset;

        /// <summary>Last sampled value, in [0, amplitude].</summary>
        public float value;

        // Ken Perlin's reference permutation, doubled so lookups need no wrap.
        private static readonly int[] Permutation = BuildPermutation();

        public float Update(float time)
        {
            value = amplitude * Fractal(time * frequency + offset);
            return value;
        }

        private float Fractal(float x)
        {
            int count = Math.Max(1, octaves);
            float sum = 0f;
            float weight = 1f;
            float weights = 0f;
            for (int i = 0; i < count; i++)
            {
                sum += weight * Noise(x);
                weights += weight;
                weight *= 0.5f;
                x *= 2f;
            }
            // 1D gradient noise lies in [-0.5, 0.5]; move it to [0, 1].
            float n = sum / weights + 0.5f;
            return n < 0f ? 0f : (n > 1f ? 1f : n);
        }

        private static float Noise(float x)
        {
            int xi = (int)Math.Floor(x);
            float xf = x - xi;
            int i = xi & 255;
            float u = xf * xf * xf * (xf * (xf * 6f - 15f) + 10f);
            float a = Gradient(Permutation[i], xf);
            float b = Gradient(Permutation[i + 1], xf - 1f);
            return a + u * (b - a);
        }

        private static float Gradient(int hash, float x)
        {
            return (hash & 1) == 0 ? x : -x;
        }

        private static int[] BuildPermutation()
        {
            int[] p =
            {
                151, 160, 137, 91, 90, 15, 131, 13, 201, 95, 96, 53, 194, 233, 7, 225, 140, 36, 103, 30, 69, 142,
                8, 99, 37, 240, 21, 10, 23, 190, 6, 148, 247, 120, 234, 75, 0, 26, 197, 62, 94, 252, 219, 203, 117,
                35, 11, 32, 57, 177, 33, 88, 237, 149, 56, 87, 174, 20, 125, 136, 171, 168, 68, 175, 74, 165, 71,
                134, 139, 48, 27, 166, 77, 146, 158, 231, 83, 111, 229, 122, 60, 211, 133, 230, 220, 105, 92, 41,
                55, 46, 245, 40, 244, 102, 143, 54, 65, 25, 63, 161, 1, 216, 80, 73, 209, 76, 132, 187, 208, 89,
                18, 169, 200, 196, 135, 130, 116, 188, 159, 86, 164, 100, 109, 198, 173, 186, 3, 64, 52, 217, 226,
                250, 124, 123, 5, 202, 38, 147, 118, 126, 255, 82, 85, 212, 207, 206, 59, 227, 47, 16, 58, 17, 182,
                189, 28, 42, 223, 183, 170, 213, 119, 248, 152, 2, 44, 154, 163, 70, 221, 153, 101, 155, 167, 43,
                172, 9, 129, 22, 39, 253, 19, 98, 108, 110, 79, 113, 224, 232, 178, 185, 112, 104, 218, 246, 97,
                228, 251, 34, 242, 193, 238, 210, 144, 12, 191, 179, 162, 241, 81, 51, 145, 235, 249, 14, 239, 107,
                49, 192, 214, 31, 181, 199, 106, 157, 184, 84, 204, 176, 115, 121, 50, 45, 127, 4, 150, 254, 138,
                236, 205, 93, 222, 114, 67, 29, 24, 72, 243, 141, 128, 195, 78, 66, 215, 61, 156, 180
            };
            int[] doubled = new int[512];
            for (int i = 0; i < 512; i++)
            {
                doubled[i] = p[i & 255];
            }
            return doubled;
        }
    }
}
