namespace TellaDor.Services
{
    public delegate void LoadFailed(int errorGroup, int errorCode, string reason);
}
