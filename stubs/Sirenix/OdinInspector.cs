// Stand-in for Odin Inspector's attributes (namespace Sirenix.OdinInspector): editor-only decorations; only the
// namespace that the GUI service imports until a caller needs an attribute.
namespace Sirenix.OdinInspector
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
