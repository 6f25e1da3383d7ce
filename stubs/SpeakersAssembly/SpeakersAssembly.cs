// Stand-in for the SpeakersAssembly camera-streaming library (namespace SpeakersAssembly): the instructor's cab
// camera panel imports it and plays the stream through its own PlayVLC component, so only the namespace.
namespace SpeakersAssembly
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
