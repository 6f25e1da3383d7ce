namespace VehicleDynamics
{
    /// <summary>
    /// A plain (non MonoBehaviour) part of the vehicle, made by the vehicle itself and handed out as an interior component.
    /// </summary>
    public interface IComponent
    {
    }
}
