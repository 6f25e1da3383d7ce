// Stand-in for Odin's serializer (namespace Sirenix.Serialization): only the namespace that src imports until a
// caller needs a member.
namespace Sirenix.Serialization
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
