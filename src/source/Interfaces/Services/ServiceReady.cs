namespace TellaDor.Services
{
    public delegate void ServiceReady(IService service);
}
