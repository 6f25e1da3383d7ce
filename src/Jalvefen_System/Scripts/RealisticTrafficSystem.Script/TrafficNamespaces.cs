// The project's own namespaces that the traffic files import and whose types are not part of these sources.
namespace TellaDor.Autodrive { }
namespace Traffic._dictionaries { }
namespace VehicleDynamics.DRE { }
