// Stand-in for Unity's UI Image: shows a sprite (kept as set; nothing is drawn).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        private Sprite m_OverrideSprite;

        public Sprite sprite { get; set; }

        public Sprite overrideSprite
        {
            get => m_OverrideSprite != null ? m_OverrideSprite : sprite;
            set => m_OverrideSprite = value;
        }

        public Type type { get; set; } = Type.Simple;
        public float fillAmount { get; set; } = 1f;
        public bool preserveAspect { get; set; }
    }
}
