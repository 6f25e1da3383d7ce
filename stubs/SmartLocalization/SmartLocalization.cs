// Stand-in for the Smart Localization plugin (namespace SmartLocalization): the language manager comes in with the
// localization area; until then only the namespace that the start-up files import.
namespace SmartLocalization
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
