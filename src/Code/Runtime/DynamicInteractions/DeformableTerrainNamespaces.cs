// The project's own namespaces that the deformable terrain/mesh files import and whose types are not part of these sources.
namespace TellaDor.Services.DeformableTerrains.Decals { }
namespace TellaDor.SimulationInstance.DataModel { }
namespace DeformableMeshCollider { }
namespace TellaDor.Audio { }
