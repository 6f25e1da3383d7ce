// Stand-in for Wwise's AkBankManager (the Unity integration's bank reference counter): unloads through AkSoundEngine.
public static class AkBankManager
{
    public static void UnloadBank(string name)
    {
        AkSoundEngine.UnloadBank(name);
    }
}
