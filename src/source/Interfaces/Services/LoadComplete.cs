namespace TellaDor.Services
{
    public delegate void LoadComplete();
}
