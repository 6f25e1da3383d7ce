// Stand-in for MEC's newer namespace MEC: src only imports it (its coroutine calls go through namespace
// MovementEffects, the older MEC that the code base uses), so the namespace holds nothing.
namespace MEC
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
