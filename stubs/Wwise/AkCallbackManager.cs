// Stand-in for Wwise's callback types (AkCallbackManager.EventCallback, AkCallbackType, AkCallbackInfo): the
// signatures events are posted with. AkSoundEngine calls an event's callback when the event ends.
public enum AkCallbackType
{
    AK_EndOfEvent = 1,
}

public class AkCallbackInfo
{
}

public static class AkCallbackManager
{
    public delegate void EventCallback(object in_cookie, AkCallbackType in_type, AkCallbackInfo in_info);
}
