namespace VehicleDynamics
{
    /// <summary>
    /// One door of a vehicle, as IDoorCollection reports it when it is toggled.
    /// </summary>
    public class Door
    {
        public bool IsOpen { get; private set; }

        public Door(bool isOpen)
        {
            IsOpen = isOpen;
        }
    }
}
