namespace VehicleDynamics
{
    /// <summary>
    /// Automatic gearbox mode. Same values as Vehicle Physics Pro's Gearbox.AutomaticGear and the
    /// gearbox mode written on its data bus (M = 0, P = 1, R = 2, N = 3, D = 4, L = 5).
    /// </summary>
    public enum GearboxAutomaticGear
    {
        M,
        P,
        R,
        N,
        D,
        L
    }
}
