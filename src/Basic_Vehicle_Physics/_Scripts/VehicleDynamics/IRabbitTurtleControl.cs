namespace VehicleDynamics
{
    public interface IRabbitTurtleControl
    {
        RabbitTurtleControl.Mode CurrentMode { get; }

        void SetMode(RabbitTurtleControl.Mode newMode);
    }
}
