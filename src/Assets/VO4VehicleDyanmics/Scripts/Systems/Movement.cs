namespace VehicleDynamics
{
    /// <summary>
    /// Which way the forks of a forklift are moving: up, down, left or right (side shift).
    /// </summary>
    public enum Movement
    {
        UP,
        DOWN,
        L,
        R
    }
}
