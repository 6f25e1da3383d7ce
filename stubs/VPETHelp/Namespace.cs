// Stand-in for the VPETHelp helper library (Vehicle Physics Pro add-on): src imports its namespace but uses none of its types.
namespace VPETHelp
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
