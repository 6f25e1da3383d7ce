namespace TellaDor.Services
{
    /// <summary>
    /// Asks SimFleet (through Cerberus) for the machine's HWID and serial number and whether this simulator may run:
    /// the results come as the OnHWIdResult, OnSerialNumberResult and OnCheckSimResult events.
    /// </summary>
    public interface ISimFleetService : IGlobalService
    {
        event SimFleetOperationResult OnCheckSimResult;

        event SimFleetOperationResult OnHWIdResult;

        event SimFleetOperationResult OnSerialNumberResult;

        string HWID { get; }

        string SerialNumber { get; }

        string IP { get; }

        void SynchronousValidateSystem();

        void AsynchronousValidateSystem();

        ContextParamKeys.AuthenticationType GetAuthenticationType();
    }
}
