using TellaDor.Services;

/// <summary>
/// Scene service that records the stateful (movable) GameObjects of the scene and puts them back when the vehicle respawns.
/// </summary>
public interface IStatefulGOsService : ISceneService {
}
