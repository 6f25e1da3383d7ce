/*
 * Produces the arrays for a grid mesh laid out in the XZ plane from SurfaceMeshParams. Vertices
 * are written row by row with x inner and z outer, so vertex (x, z) sits at index x + Width * z.
 * The triangle, UV and tangent arrays all rely on that ordering. Heights come from a heightmap's
 * red channel or are zero, and the bounds box covers the grid up to a given height.
 */
using UnityEngine;

namespace DeformableSurfaceExtensions {
    public static class SurfaceMeshBuilder {
        public static Vector3[] GetVertices(SurfaceMeshParams p) {
            var vertices = new Vector3[p.Size];
            var current = 0;

            for (var z = 0; z < p.Length; z++) {
                for (var x = 0; x < p.Width; x++) {
                    vertices[current++] = new Vector3(x * p.Scale, 0f, z * p.Scale);
                }
            }

            return vertices;
        }

        public static Vector3[] GetVertices(SurfaceMeshParams p, Texture2D heightMap, int heightmapResolution) {
            var vertices = new Vector3[p.Size];
            var current = 0;

            for (var z = 0; z < p.Length; z++) {
                for (var x = 0; x < p.Width; x++) {
                    // Texel offset x * heightmapResolution normalized by texture size: x = 10,
                    // resolution 2, width 64 gives u = 0.3125.
                    var normalizedHeight = new Vector2((float) (x * heightmapResolution) / heightMap.width,
                                                       (float) (z * heightmapResolution) / heightMap.height);

                    // The red channel is used directly as the height, without scaling.
                    var height = heightMap.GetPixelBilinear(normalizedHeight.x, normalizedHeight.y).r;

                    vertices[current++] = new Vector3(x * p.Scale, height, z * p.Scale);
                }
            }

            return vertices;
        }

        public static int[] GetTriangles(SurfaceMeshParams p) {
            var triangles = new int[(p.Width - 1) * (p.Length - 1) * 6];
            var current = 0;

            // Stops before the top row, and the modulo test skips the last column so no quad wraps
            // into the next row. Width 3, Length 3: i runs 0 to 4, skips 2, and gives 4 quads,
            // filling all 24 slots.
            for (var i = 0; i < p.Width * p.Length - p.Width - 1; i++) {
                if ((i + 1) % p.Width != 0) {
                    // Each quad is vertex i, the one above it and the one above-right, then i,
                    // above-right and right, both wound the same way.
                    triangles[current++] = i;
                    triangles[current++] = i + p.Width;
                    triangles[current++] = i + p.Width + 1;

                    triangles[current++] = i;
                    triangles[current++] = i + p.Width + 1;
                    triangles[current++] = i + 1;
                }
            }

            return triangles;
        }

        public static Vector4[] GetTangents(SurfaceMeshParams p) {
            var tangents = new Vector4[p.Size];

            for (var i = 0; i < tangents.Length; i++)
                tangents[i] = new Vector4(1f, 0f, 0f, -1f);

            return tangents;
        }

        public static Vector2[] GetUV1(SurfaceMeshParams p) {
            var UVs = new Vector2[p.Size];

            for (var z = 0; z < p.Length; z++) {
                for (var x = 0; x < p.Width; x++) {
                    UVs[x + p.Width * z] = new Vector2((float) x, (float) z);
                }
            }

            return UVs;
        }

        public static Vector2[] GetUV2(SurfaceMeshParams p) {
            var UVs = new Vector2[p.Size];

            for (var z = 0; z < p.Length; z++) {
                for (var x = 0; x < p.Width; x++) {
                    // Normalized UVs run from 0 at the first vertex to 1 at the last on each axis.
                    UVs[x + p.Width * z] = new Vector2((float) x / (p.Width - 1), (float) z / (p.Length - 1));
                }
            }

            return UVs;
        }

        public static Bounds GetBounds(SurfaceMeshParams p, float maxHeight) {
            // Spans from the origin corner to (Width - 1) * Scale by (Length - 1) * Scale, and
            // from 0 to maxHeight vertically.
            var size = new Vector2((p.Width - 1) * p.Scale, (p.Length - 1) * p.Scale);
            var center = new Vector3(size.x / 2, maxHeight / 2, size.y / 2);
            var meshSize = new Vector3(size.x, maxHeight, size.y);

            return new Bounds(center, meshSize);
        }
    }
}
