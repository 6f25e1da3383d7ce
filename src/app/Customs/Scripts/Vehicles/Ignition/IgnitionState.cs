namespace VehicleDynamics
{
    /// <summary>
    /// Ignition key position, written as is on Vehicle Physics Pro's data bus (input channel, Key):
    /// -1 = off, 0 = contact (the engine runs if it was started), 1 = start the engine.
    /// On, Run and Running are the names other products of the code base give to the same positions.
    /// </summary>
    public enum IgnitionState
    {
        Off = -1,
        Drive = 0,
        Ignite = 1,
        On = Ignite,
        Run = Drive,
        Running = Drive
    }
}
