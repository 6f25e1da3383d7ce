// The project's own namespaces that the replay and telemetry files import and whose types are not part of these sources.
namespace TellaDor.Utils { }
namespace ExerciseLogic { }
namespace TellaDor.Framework.Component { }
namespace TellaDor.Services.Infraction.Logics { }
namespace SMK.SimulationModel { }
namespace VehicleSignals.Vehicles.VehicleLights { }
namespace TellaDor.Vehicles.Exceptions { }
namespace TellaDor.Services.Handlers { }
