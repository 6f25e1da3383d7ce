namespace VehicleDynamics
{
    public delegate void KeyStatusChange(IgnitionState newStatus);
}
