// Stand-in for Unity's Texture2D: an image made in code, kept as its size (no pixels are drawn here).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
