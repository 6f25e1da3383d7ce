// Stand-in for Unity's Canvas: the root component of a UI, holding its render mode, camera and display.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public int targetDisplay { get; set; }
        public int sortingOrder { get; set; }
        public float planeDistance { get; set; } = 100f;
    }
}
