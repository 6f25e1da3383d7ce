namespace TellaDor.Services
{
    public interface IService
    {
        event ServiceReady OnServiceReady;

        event ServiceInitializationFailed OnServiceFailed;

        string ServiceName { get; }

        bool IsServiceReady { get; }
    }
}
