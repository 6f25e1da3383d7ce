// Stand-in for the RSG C-Sharp-Promise library's namespace RSG: src only imports it (it calls no promise),
// so the namespace holds nothing.
namespace RSG
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
