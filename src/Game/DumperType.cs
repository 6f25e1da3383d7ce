/// <summary>
/// What a dumper called from a dumper call zone carries: the spawner picks the cargo by it.
/// </summary>
public enum DumperType
{
    Sand,
    Rock
}
