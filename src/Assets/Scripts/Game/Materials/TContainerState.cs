/// <summary>
/// What a material container (bucket, shovel, box) is doing with its cargo.
/// </summary>
public enum TContainerState
{
    HOLD,
    DIGG,
    PUSH,
    THROW
}
