namespace TellaDor.Services
{
    public delegate void LoadProgress(string info, float percentage);
}
