// Stand-in for the GMEvent event-system library (namespaces GMEvent.Service and GMEvent.Service.EventSystem): the
// HUD's configuration selector imports them and uses nothing of them, so only the namespaces.
namespace GMEvent.Service
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}

namespace GMEvent.Service.EventSystem
{
    internal static class NamespaceMarker
    {
    }
}
