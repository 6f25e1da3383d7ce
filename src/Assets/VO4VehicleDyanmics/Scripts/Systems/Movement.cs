namespace VehicleDynamics
{
    /// <summary>
    /// Which way the forks of a forklift are moving: up, down, left or right (side shift), or tilting (pitch) up or down.
    /// </summary>
    public enum Movement
    {
        UP,
        DOWN,
        L,
        R,
        PITCH_UP,
        PITCH_DOWN
    }
}
