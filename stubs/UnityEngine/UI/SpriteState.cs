// Stand-in for Unity's UI SpriteState: the sprites a selectable swaps to when highlighted, pressed, selected or
// disabled.
namespace UnityEngine.UI
{
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite selectedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }
}
