namespace TellaDor.Services
{
    public delegate void ServiceInitializationFailed(IService service, int groupError, int errorCode, string reason);
}
