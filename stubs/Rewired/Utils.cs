// Stand-in for Rewired's utilities (namespace Rewired.Utils): only the namespace that src imports.
namespace Rewired.Utils
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
