/*
 * Builds a triangle mesh over a regular grid of vertices and estimates how high a spherical
 * particle must sit above a terrain sample to clear the surrounding surface. The terrain overload
 * of FindMinParticleHeightWithNoCollision gathers the sample and its six neighbours and shifts
 * them so the sample sits at the origin. It then takes the largest of the radius, GetHeightOnPlane
 * over each adjacent triangle and GetHeightOnVector along each edge. GetHeightOnVector relies on
 * GetPerpendicularVector, and the six triangles follow the same diagonal split that CreateGrid
 * uses.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace TellaDor.Services.DeformableTerrains
{
    public static class MeshUtils
    {
        /// <summary>
        /// Vertices are indexed z * sizeX + x, so the list must be laid out row by row along x. A
        /// count other than sizeX * sizeZ throws before anything is built.
        /// </summary>
        public static Mesh CreateGrid(List<Vector3> vertices, int sizeX, int sizeZ)
        {
            Mesh mesh = new Mesh();
            if (sizeX * sizeZ != vertices.Count)
                throw new ArgumentException("List of vertices should be filled and size should correspond");

            // Each grid cell yields two triangles, which is six indices; a 3 x 3 grid has 4 cells
            // and 24 indices.
            int[] triangles = new int[(sizeX - 1) * (sizeZ - 1) * 6];
            Vector2[] uvs = new Vector2[vertices.Count];
            float xSize = 1f / sizeX, zSize = 1f / sizeZ;

            // index starts at -1 because every write pre-increments it.
            int index = -1, vertexIndex;
            for (int x = 0; x < sizeX; x++)
            {
                for (int z = 0; z < sizeZ; z++)
                {
                    vertexIndex = z * sizeX + x;
                    uvs[vertexIndex] = new Vector2(x * xSize, z * zSize);

                    if (x < sizeX - 1 && z < sizeZ - 1)
                    {
                        // Both triangles share the diagonal from the vertex to vertex + sizeX + 1.
                        // With sizeX 3, the first cell gives triangles 0,4,1 and 0,3,4.
                        triangles[++index] = vertexIndex;
                        triangles[++index] = vertexIndex + sizeX + 1;
                        triangles[++index] = vertexIndex + 1;

                        triangles[++index] = vertexIndex;
                        triangles[++index] = vertexIndex + sizeX;
                        triangles[++index] = vertexIndex + sizeX + 1;
                    }
                }
            }

            // Vertices are set before triangles, because a Unity Mesh checks triangle indices
            // against its vertex count. Normals are recalculated last, because they are computed
            // from the triangles.
            mesh.SetVertices(vertices);
            mesh.triangles = triangles;
            mesh.uv = uvs;
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();

            return mesh;
        }

        public static float FindMinParticleHeightWithNoCollision(List<Vector3> vertices, float radius, int vertexIndex, int sampleX, int sampleZ, int sizeX, int sizeZ)
        {
            // Not used because it requires the vertices to be filled and this function is too slow anyway...
            return 0f;
        }

        /// <summary>
        /// sizeX and sizeZ are the sample counts. A neighbour missing at the grid edge falls back
        /// to the sample itself, and the triangles and edges that need it are skipped. The search
        /// starts at radius and only raises the value, so the result is never below radius.
        /// </summary>
        public static float FindMinParticleHeightWithNoCollision(DeformableTerrain terrain, float radius, int sampleX, int sampleZ, int sizeX, int sizeZ)
        {
            float minValue = radius;
            float currentValue;

            // All positions come from GetPositionFromSample with the same flags, so only their
            // differences matter after the shift below.
            Vector3 self = terrain.GetPositionFromSample(sampleX, sampleZ, true, false);
            Vector3 right = sampleX < sizeX - 1 ? terrain.GetPositionFromSample(sampleX + 1, sampleZ, true, false) : self;
            Vector3 bottomRight = sampleX < sizeX - 1 && sampleZ < sizeZ - 1 ? terrain.GetPositionFromSample(sampleX + 1, sampleZ + 1, true, false) : self;
            Vector3 bottom = sampleZ < sizeZ - 1 ? terrain.GetPositionFromSample(sampleX, sampleZ + 1, true, false) : self;
            Vector3 left = sampleX > 0 ? terrain.GetPositionFromSample(sampleX - 1, sampleZ, true, false) : self;
            Vector3 topLeft = sampleX > 0 && sampleZ > 0 ? terrain.GetPositionFromSample(sampleX - 1, sampleZ - 1, true, false) : self;
            Vector3 top = sampleZ > 0 ? terrain.GetPositionFromSample(sampleX, sampleZ - 1, true, false) : self;
            // Reorient to middle vertex
            right -= self;
            bottomRight -= self;
            bottom -= self;
            left -= self;
            topLeft -= self;
            top -= self;
            self = Vector3.zero;

            Ray rayUp = new Ray(self, Vector3.up);
            // The six triangles around the sample are (self,right,bottomRight),
            // (self,bottomRight,bottom), (self,bottom,left), (self,left,topLeft),
            // (self,topLeft,top) and (self,top,right). Each is tested only when both of its
            // neighbours exist.
            if (sampleX < sizeX - 1 && sampleZ < sizeZ - 1)
            {
                currentValue = GetHeightOnPlane(self, right, bottomRight, radius);
                if (currentValue > minValue)
                    minValue = currentValue;

                currentValue = GetHeightOnPlane(self, bottomRight, bottom, radius);
                if (currentValue > minValue)
                    minValue = currentValue;
            }

            if (sampleX > 0 && sampleZ < sizeZ - 1)
            {
                currentValue = GetHeightOnPlane(self, bottom, left, radius);
                if (currentValue > minValue)
                    minValue = currentValue;
            }

            if (sampleX > 0 && sampleZ > 0)
            {
                currentValue = GetHeightOnPlane(self, left, topLeft, radius);
                if (currentValue > minValue)
                    minValue = currentValue;

                currentValue = GetHeightOnPlane(self, topLeft, top, radius);
                if (currentValue > minValue)
                    minValue = currentValue;
            }

            if (sampleX < sizeX - 1 && sampleZ > 0)
            {
                currentValue = GetHeightOnPlane(self, top, right, radius);
                if (currentValue > minValue)
                    minValue = currentValue;
            }

            // rot is used only after eulerAngles has been set, which overwrites its all-zero
            // initial value. The diagonal neighbour vectors are rotated 45 degrees and bottom and
            // top 90 degrees about y before GetHeightOnVector, while right and left are passed as
            // they are.
            Quaternion rot = new Quaternion();
            if (sampleX < sizeX - 1)
            {
                currentValue = GetHeightOnVector(self, right, radius);
                if (currentValue > minValue)
                    minValue = currentValue;
            }
            if (sampleX < sizeX - 1 && sampleZ < sizeZ - 1)
            {
                rot.eulerAngles = new Vector3(0f, 45f, 0f);
                bottomRight = rot * bottomRight;
                currentValue = GetHeightOnVector(self, bottomRight, radius);
                if (currentValue > minValue)
                    minValue = currentValue;
            }
            if (sampleZ < sizeZ - 1)
            {
                rot.eulerAngles = new Vector3(0f, 90f, 0f);
                bottom = rot * bottom;
                currentValue = GetHeightOnVector(self, bottom, radius);
                if (currentValue > minValue)
                    minValue = currentValue;
            }
            if (sampleX > 0)
            {
                currentValue = GetHeightOnVector(self, left, radius);
                if (currentValue > minValue)
                    minValue = currentValue;
            }
            if (sampleX > 0 && sampleZ > 0)
            {
                rot.eulerAngles = new Vector3(0f, 45f, 0f);
                topLeft = rot * topLeft;
                currentValue = GetHeightOnVector(self, topLeft, radius);
                if (currentValue > minValue)
                    minValue = currentValue;
            }
            if (sampleZ > 0)
            {
                rot.eulerAngles = new Vector3(0f, 90f, 0f);
                top = rot * top;
                currentValue = GetHeightOnVector(self, top, radius);
                if (currentValue > minValue)
                    minValue = currentValue;
            }

            return minValue;
        }

        /// <summary>
        /// Returns radius when p0 is above both other vertices. Otherwise it casts a ray up from p0
        /// against the triangle's plane, shifted by radius along its normal. It keeps the hit
        /// distance only when the hit, offset by the normal and flattened to x/z, falls inside the
        /// triangle. For a flat triangle at y 0 with radius 1, the result is 1.
        /// </summary>
        public static float GetHeightOnPlane(Vector3 p0, Vector3 p1, Vector3 p2, float radius)
        {
            if (p0.y > p1.y && p0.y > p2.y)
                return radius;

            Ray rayUp = new Ray(p0, Vector3.up);
            float height = radius;
            Plane plane = new Plane(p0, p1, p2);
            plane.Translate(plane.normal * radius);
            // Check if ray passes through a plane
            float enter;
            // Plane.Raycast returns false for a parallel plane or a hit behind the ray, and enter
            // > 0 also drops a hit at p0 itself; in each of these cases height stays at radius.
            if (plane.Raycast(rayUp, out enter) && enter > 0f)
            {
                // Calculate the intersection point
                // Flattened to the x/z footprint, z taking the place of y that PointInTriangle reads
                Vector3 vertical = rayUp.GetPoint(enter) + plane.normal;
                vertical.y = vertical.z;
                Vector3 v0 = p0;
                v0.y = v0.z;
                Vector3 v1 = p1;
                v1.y = v1.z;
                Vector3 v2 = p2;
                v2.y = v2.z;
                if (MathUtils.PointInTriangle(vertical, v0, v1, v2))
                    height = enter; // assign as existing max height
            }

            return height;
        }

        /// <summary>
        /// The formula reads only p1, so p0 is treated as the origin, which is how
        /// FindMinParticleHeightWithNoCollision passes it. The height is raised only when p1 is
        /// higher than p0. Example with p1 (1,1,0) and radius 1: the perpendicular is about
        /// (-0.707,0.707,0), so y = 0.707 + (1 * 0.707 * 1) / 1 = 1.414, which beats the radius and
        /// is returned.
        /// </summary>
        public static float GetHeightOnVector(Vector3 p0, Vector3 p1, float radius)
        {
            if (p0.y < p1.y) // under plan
            {
                // Get perpendicular vector and return its y
                Vector3 perp = GetPerpendicularVector(p1);
                float y = perp.y * radius;
                // The slope term is added only when p1.x is farther than 0.0001 from zero, because
                // it divides by p1.x.
                if (Math.Abs(p1.x) > 0.0001)
                    y += (p1.y * -perp.x * radius) / p1.x;
                if (y > radius)
                {
                    return y;
                }
            }

            return radius;
        }

        /// <summary>
        /// Returns the part of up perpendicular to vector, normalized, since cross(vector,
        /// cross(up, vector)) equals up * |vector|^2 - vector * (vector . up). For vector (1,1,0)
        /// this is (-1,1,0) before normalizing. Straight up is special-cased because the first
        /// cross product would be zero.
        /// </summary>
        public static Vector3 GetPerpendicularVector(Vector3 vector)
        {
            if (vector == Vector3.up)
                return Vector3.left;

            Vector3 first = Vector3.Cross(Vector3.up, vector);
            return Vector3.Cross(vector, first).normalized;
        }

        //TESTS & DEBUG
        public static void Test_GetHeightOnVector()
        {
            Debug.Log("Testing GetHeightOnVector");
        }
        public static void Test_GetPerpendicularVector()
        {
            Debug.Log("Testing GetPerpendicularVector");
        }
        public static void Test_FindMinParticleHeightWithNoCollision()
        {
            Debug.Log("Testing FindMinParticleHeightWithNoCollision");
            List<Vector3> vertices = new List<Vector3>();
            float radius = 1f;
            // Should go to 2 = 1f
            vertices.Clear();
            vertices.Add(new Vector3(-1f, 0f, -1f));
            vertices.Add(new Vector3(0f, 0f, -1f));
            vertices.Add(new Vector3(1f, 0f, -1f));
            vertices.Add(new Vector3(-1f, 0f, 0f));
            vertices.Add(new Vector3(0f, 0f, 0f));
            vertices.Add(new Vector3(1f, 0f, 0f));
            vertices.Add(new Vector3(-1f, 0f, 1f));
            vertices.Add(new Vector3(0f, 0f, 1f));
            vertices.Add(new Vector3(1f, 0f, 1f));
            // center over plan max
            MeshUtils.FindMinParticleHeightWithNoCollision(vertices, radius, 4, 1, 1, 3, 3);
            // Should go to 2 = 1f
            vertices.Clear();
            vertices.Add(new Vector3(-1f, 0f, -1f));
            vertices.Add(new Vector3(0f, 0f, -1f));
            vertices.Add(new Vector3(1f, 0f, -1f));
            vertices.Add(new Vector3(-1f, 0f, 0f));
            vertices.Add(new Vector3(0f, 1f, 0f));
            vertices.Add(new Vector3(1f, 0f, 0f));
            vertices.Add(new Vector3(-1f, 0f, 1f));
            vertices.Add(new Vector3(0f, 0f, 1f));
            vertices.Add(new Vector3(1f, 0f, 1f));
            // center over plan max
            MeshUtils.FindMinParticleHeightWithNoCollision(vertices, radius, 4, 1, 1, 3, 3);

            // Should return 1f
            vertices.Clear();
            vertices.Add(new Vector3(0f, 0f, 0f));
            // Max plan
            MeshUtils.FindMinParticleHeightWithNoCollision(vertices, radius, 0, 0, 0, 1, 1);

            // Should return sin(t) + 1
            vertices.Clear();
            vertices.Add(new Vector3(-1f, 1f, -1f));
            vertices.Add(new Vector3(0f, 1f, -1f));
            vertices.Add(new Vector3(1f, 1f, -1f));
            vertices.Add(new Vector3(-1f, 1f, 0f));
            vertices.Add(new Vector3(0f, 0f, 0f));
            vertices.Add(new Vector3(1f, 1f, 0f));
            vertices.Add(new Vector3(-1f, 1f, 1f));
            vertices.Add(new Vector3(0f, 1f, 1f));
            vertices.Add(new Vector3(1f, 1f, 1f));
            // up center
            MeshUtils.FindMinParticleHeightWithNoCollision(vertices, radius, 4, 1, 1, 3, 3);
            vertices.Clear();
        }
    }
}
