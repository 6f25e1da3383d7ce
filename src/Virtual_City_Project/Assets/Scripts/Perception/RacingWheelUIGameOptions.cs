namespace Perception
{
    /// <summary>
    /// Input actions (IInputService action ids) of the racing wheel's UI/game-options buttons used by the
    /// debug windows; they sit after the telemetry debug window's action (89).
    /// </summary>
    public enum RacingWheelUIGameOptions
    {
        OPEN_PERCEPTION_CONTROLLER_DEBUG = 90,
    }
}
