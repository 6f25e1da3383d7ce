// Stand-in for S4OVR's VR debug tools (namespace S4OVR.VR.Debug): the performance-debugger windows of src
// import the namespace but use none of its types, so it holds this empty marker only.
namespace S4OVR.VR.Debug
{
    public static class DebugWindows
    {
    }
}
