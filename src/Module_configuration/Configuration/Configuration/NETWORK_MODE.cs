namespace TellaDor.Configuration
{
    /// <summary>
    /// Role of this simulator in the network (key Configuration_NetMode).
    /// </summary>
    public enum NETWORK_MODE
    {
        UNDEFINED,
        HOST,
        CLIENT
    }
}
