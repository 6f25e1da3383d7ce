// Stand-in for the VPSimulator library (Vehicle Physics Pro simulator add-on): src imports its namespaces
// (VPSimulator, VPSimulator.Vehicle, VPSimulator.Vehicle.API) but uses none of their types.
namespace VPSimulator
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
namespace VPSimulator.Vehicle
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
namespace VPSimulator.Vehicle.API
{
    // A namespace exists in a referenced assembly only when it holds a type.
    internal static class NamespaceMarker
    {
    }
}
