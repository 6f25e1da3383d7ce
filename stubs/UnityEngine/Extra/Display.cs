// Stand-in for Unity's Display: the monitors of the machine: one, the main display, of a plain 1920x1080, always
// active. Activate switches on a secondary display at the given size; the main one keeps its size (as in Unity).
namespace UnityEngine
{
    public class Display
    {
        public const int DefaultWidth = 1920;
        public const int DefaultHeight = 1080;

        /// <summary>The connected displays: the main one only.</summary>
        public static Display[] displays = new Display[] { new Display(DefaultWidth, DefaultHeight, true) };

        /// <summary>The main display (the one Screen reports on).</summary>
        public static Display main
        {
            get { return displays[0]; }
        }

        private Display(int width, int height, bool active)
        {
            renderingWidth = width;
            renderingHeight = height;
            this.active = active;
        }

        public bool active { get; private set; }

        public int renderingWidth { get; private set; }

        public int renderingHeight { get; private set; }

        /// <summary>Switches the display on at its own size.</summary>
        public void Activate()
        {
            active = true;
        }

        /// <summary>Switches the display on at the given size (the main display keeps its size).</summary>
        public void Activate(int width, int height, int refreshRate)
        {
            if (!ReferenceEquals(this, main) && width > 0 && height > 0)
            {
                renderingWidth = width;
                renderingHeight = height;
            }

            active = true;
        }
    }
}
