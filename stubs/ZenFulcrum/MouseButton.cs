// Stand-in for ZenFulcrum Embedded Browser's MouseButton: the mouse buttons held down, as flags.
namespace ZenFulcrum.EmbeddedBrowser
{
    [System.Flags]
    public enum MouseButton
    {
        Left = 0x1,
        Middle = 0x2,
        Right = 0x4,
    }
}
