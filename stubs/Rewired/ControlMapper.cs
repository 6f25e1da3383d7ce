// Stand-in for Rewired's Control Mapper UI (namespace Rewired.UI.ControlMapper): the input remapping screens;
// only the namespace that the GUI service imports until a caller needs a type.
namespace Rewired.UI.ControlMapper
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
