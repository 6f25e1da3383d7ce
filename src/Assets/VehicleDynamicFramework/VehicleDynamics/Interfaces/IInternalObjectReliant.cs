namespace VehicleDynamics
{
    /// <summary>
    /// A part that caches an internal object of the physics vehicle and must fetch it again when the vehicle is rebuilt.
    /// </summary>
    public interface IInternalObjectReliant
    {
        void GetInternalObject();
    }
}
