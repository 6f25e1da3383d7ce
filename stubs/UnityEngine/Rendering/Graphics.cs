// Stand-in for Unity's Graphics: drawing and copy calls of the render pipeline. With no GPU no shader runs: a Blit
// copies the source's pixels into the destination render texture (none: the screen, which holds nothing); drawing does nothing.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source != null && dest != null) dest.CopyFrom(source);
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat) => Blit(source, dest);

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) => Blit(source, dest);

        public static void Blit(Texture source, Material mat)
        {
        }

        public static void CopyTexture(Texture src, Texture dst)
        {
        }

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
        {
        }

        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, Matrix4x4[] matrices)
        {
        }

        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, Matrix4x4[] matrices, int count)
        {
        }

        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, Matrix4x4[] matrices, int count, MaterialPropertyBlock properties)
        {
        }

        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, System.Collections.Generic.List<Matrix4x4> matrices)
        {
        }

        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, System.Collections.Generic.List<Matrix4x4> matrices, MaterialPropertyBlock properties, UnityEngine.Rendering.ShadowCastingMode castShadows, bool receiveShadows)
        {
        }
    }
}
