// Stand-in for Unity's Screen: the size, in pixels, of the window the player renders to: that of the main display.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return Display.main.renderingWidth; }
        }

        public static int height
        {
            get { return Display.main.renderingHeight; }
        }
    }
}
