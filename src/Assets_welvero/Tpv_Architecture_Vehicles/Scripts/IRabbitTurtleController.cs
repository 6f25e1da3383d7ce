namespace VehicleDynamics {
    /// <summary>
    /// Rabbit (fast ride) / turtle (rock crawler) mode of a vehicle: the current mode, how to change it,
    /// and an event when it changes.
    /// </summary>
    public interface IRabbitTurtleController {
        bool IsTurtle { get; }
        bool IsRabbit { get; }

        event System.Action OnModeChanged;

        void SetRabbitMode();
        void SetTurtleMode();
        void ToggleMode();
    }
}
