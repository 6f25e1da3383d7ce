/*
 * Stores vertex counts per axis: the constructor adds one to each cell count, so 4 by 2 cells give
 * 5 × 3 = 15 vertices.
 */
namespace DeformableSurfaceExtensions {
    public struct SurfaceMeshParams {
        public int Width;
        public int Length;

        public float Scale { get; private set; }

        public int Size { get; private set; }

        public SurfaceMeshParams(int width, int length, float scale) : this() {
            Width = width + 1;
            Length = length + 1;
            Scale = scale;
            Size = Width * Length;
        }
    }
}
