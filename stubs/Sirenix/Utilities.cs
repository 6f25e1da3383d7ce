// Stand-in for Odin Inspector's utilities (namespace Sirenix.Utilities): editor helpers; only the namespace that
// the start-up files import until a caller needs a member.
namespace Sirenix.Utilities
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
