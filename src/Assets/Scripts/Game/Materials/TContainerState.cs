/// <summary>
/// What a material container (bucket, shovel, box) is doing with its cargo.
/// </summary>
public enum TContainerState
{
    HOLD,
    // A digger that digs holds what it takes: SandContainer sets DIGG, SandManipulator takes the sand in HOLD.
    DIGG = HOLD,
    PUSH,
    THROW
}
