// Stand-in for Unity's Texture: the base of image assets, here only its pixel size.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
