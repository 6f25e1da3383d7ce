namespace VehicleDynamics
{
    /// <summary>Same values as Vehicle Physics Pro's Gearbox.Type (converted by GearboxEnumUtils).</summary>
    public enum GearboxType
    {
        Manual,
        Automatic
    }
}
