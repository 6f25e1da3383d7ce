/// <summary>
/// Kind of zone a cargo can be unloaded at (or loaded from) in the scenery.
/// </summary>
public enum UnloadZone
{
    None,
    Sand,
    Rocks,
    SandDumper,
    RockDumper,
    Crusher,
    SandLoadZone,
    RockLoadZone
}
