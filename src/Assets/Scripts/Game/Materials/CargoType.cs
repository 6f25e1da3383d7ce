/// <summary>
/// Kind of material a container carries (sand or rocks); unload zones only accept their own kind.
/// </summary>
public enum CargoType
{
    SAND,
    ROCK
}
