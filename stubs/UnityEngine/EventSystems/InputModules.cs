// Stand-in for the UnityEngine.InputModules namespace (the UI's extra input modules): the configuration screen
// imports it and uses nothing of it, so only the namespace.
namespace UnityEngine.InputModules
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
