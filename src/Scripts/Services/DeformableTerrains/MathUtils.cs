using UnityEngine;
using System.Collections.Generic;
using System;

namespace TellaDor.Services.DeformableTerrains
{
    public static class MathUtils
    {
        /// <summary>
        /// Uses a blurring kernel to apply a linear interpolation on the grid (around x,z) to indicate how strong the modification (of value val) that we want is impacted. (including x,z position on the grid)
        /// For example, in the terrain deformation script, we use this to interpolate the height used for compression and growth.
        /// </summary>
        /// <param name="val">Value to interpolate from the given position</param>
        /// <param name="gridSizeX">Size of the grid to verify index out of bounds</param>
        /// <param name="gridSizeZ">Size of the grid to verify index out of bounds</param>
        /// <param name="kernel">This defines the weight on how the value is applied to points around (x,z). It will define a linear interpolation between these points</param>
        /// <param name="kernelSize">Real kernel size (will loop from 1 to kernelSize-1 because we need two end points to interpolate)</param>
        /// <param name="action">We don't know what the value will be used for so we will apply an action with it</param>
        /// <param name="x">Where we apply the value</param>
        /// <param name="z">Where we apply the value</param>
        /// <param name="xOff">The kernel allows to select more them one point by providing an offset (is a percentage, between -0.5 and 0.5)</param>
        /// <param name="zOff">The kernel allows to select more them one point by providing an offset (is a percentage, between -0.5 and 0.5)</param>
        public static void ApplyBlurredValueToGrid(float val, int gridSizeX, int gridSizeZ, float[,] kernel, int kernelSize, Action<int, int, float> action, int x, int z, float xOff = 0f, float zOff = 0f)
        {
            // Only indices 1 to kernelSize-2 act as centres; the border rows and columns serve as
            // interpolation end points. Example: kernelSize 5 gives halfKernelSize 1 and i from 1
            // to 3, which is offsets -1 to 1, a 3 by 3 neighbourhood.
            int halfKernelSize = (kernelSize - 2) / 2;
            float xOffAbs = Mathf.Abs(xOff);
            float zOffAbs = Mathf.Abs(zOff);
            int xIndexOffset, yIndexOffset, X, Z;
            float h1, h2, hFinal;
            for (int i = 1; i < kernelSize - 1; i++)
            {
                for (int j = 1; j < kernelSize - 1; j++)
                {
                    xIndexOffset = i - halfKernelSize - 1;
                    yIndexOffset = j - halfKernelSize - 1;
                    X = x + xIndexOffset;
                    Z = z + yIndexOffset;
                    // Kernel cells that fall outside the grid are skipped, so samples near the
                    // edges receive less total weight.
                    if (X < gridSizeX && Z < gridSizeZ && X >= 0 && Z >= 0)
                    {
                        //Linear interpolation // x middle z, x middle z + offset, x + offset middle z, x+offset middle z+offset
                        int xS = xOff < 0f ? -1 : 1;//Sign
                        // A zero offset counts as positive. With a zero offset the neighbour term
                        // is multiplied by 0 anyway.
                        int zS = zOff < 0f ? -1 : 1;//Sign
                        // Bilinear blend. h1 moves from kernel[i,j] towards kernel[i - xS, j] by
                        // xOffAbs, and h2 does the same one row over in z. The two are then
                        // blended by zOffAbs. With both offsets 0 the result is kernel[i,j] * val.
                        h1 = kernel[i, j] + xOffAbs * (kernel[i - xS, j] - kernel[i, j]);
                        h2 = kernel[i, j - zS] + xOffAbs * (kernel[i - xS, j - zS] - kernel[i, j - zS]);
                        hFinal = (h1 + zOffAbs * (h2 - h1)) * val;
                        action(X, Z, hFinal);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts ascending and removes repeated values in place. Walking backwards, each repeat is
        /// overwritten by the value at the last kept slot and the tail is trimmed, which can break
        /// the order, hence the second sort. Example: {3,1,3} becomes {1,3}.
        /// </summary>
        public static void RemoveDuplicatesAndSortList(List<int> list)
        {
            list.Sort();
            int size = list.Count;
            int prev = -1;
            int current = -1;
            int counter = size - 1;
            for (int i = counter; i >= 0; i--)
            {
                current = list[i];
                if (current == prev)
                {
                    list[i] = list[counter];
                    counter -= 1;
                }
                else
                {
                    prev = current;
                }
            }
            list.RemoveRange(counter + 1, size - counter - 1);

            list.Sort();
        }

        public static bool PointInTriangle(Vector3 p, Vector3 p0, Vector3 p1, Vector3 p2)
        {
            // A is the signed area of the triangle in the x/y plane, and z is ignored. Multiplying
            // by sign makes both barycentric numerators positive inside, whatever the winding.
            float A = (1f / 2f) * (-p1.y * p2.x + p0.y * (-p1.x + p2.x) + p0.x * (p1.y - p2.y) + p1.x * p2.y);
            int sign = A < 0f ? -1 : 1;
            float sawp0p2 = (p0.y * p2.x - p0.x * p2.y + (p2.y - p0.y) * p.x + (p0.x - p2.x) * p.y) * sign;
            float sawp0p1 = (p0.x * p1.y - p0.y * p1.x + (p0.y - p1.y) * p.x + (p1.x - p0.x) * p.y) * sign;

            // Comparisons are strict, so points on an edge or corner count as outside. A
            // degenerate triangle (A = 0) never contains a point.
            return sawp0p2 > 0f && sawp0p1 > 0f && (sawp0p2 + sawp0p1) < 2 * A * sign;
        }

        public static bool PointInSquare(Vector3 M, Vector3 A, Vector3 B, Vector3 C)
        {
            // Treats A as a corner and B, C as its two adjacent corners of a rectangle. M is
            // inside when its projections on AB and AC fall within those edges, boundaries
            // included.
            Vector3 AM = M - A;
            Vector3 AB = B - A;
            Vector3 AC = C - A;
            float AMAB = Vector3.Dot(AM, AB);
            float AMAC = Vector3.Dot(AM, AC);
            if (AMAB < 0 || AMAB > Vector3.Dot(AB, AB))
                return false;

            if (AMAC < 0 || AMAC > Vector3.Dot(AC, AC))
                return false;

            return true;
        }

        public static bool AreSimilarVectors(Vector3 a, Vector3 b)
        {
            return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
        }
    }
}
