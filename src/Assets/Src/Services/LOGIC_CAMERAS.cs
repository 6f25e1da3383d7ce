namespace TellaDor.Services
{
    public enum LOGIC_CAMERAS
    {
        MAIN,
        EXTERNAL,
        VR
    }
}
