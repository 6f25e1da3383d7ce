namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// An event of the environment that starts and stops during the exercise (a dust cloud, the snow thickness).
    /// </summary>
    public interface IEnvironmentEvent
    {
        event EnvironmentEventDelegate.EnvEvent OnEnvEvent;

        bool IsEnabled { get; }
    }
}
