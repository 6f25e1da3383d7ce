// Stand-in for Unity's UI RawImage: a graphic showing a texture; keeps the texture and uv rectangle.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Texture mainTexture => texture;

        public void SetNativeSize()
        {
            if (texture == null || rectTransform == null) return;
            rectTransform.sizeDelta = new Vector2(texture.width * uvRect.width, texture.height * uvRect.height);
        }
    }
}
