namespace VehicleDynamics.Cargo
{
    /// <summary>Where the load sits along one axis of the cargo space.</summary>
    public enum LoadPosition
    {
        Inferior,
        Middle,
        Superior
    }
}
