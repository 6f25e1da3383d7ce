namespace Core.CullingSystem
{
    /// <summary>
    /// Order in which the culling queue runs pending work: HIGH first, LOW last.
    /// </summary>
    public enum Priority
    {
        HIGH,
        MEDIUM,
        LOW
    }
}
