// Stand-in for Wwise's AkAudioListener component: marks the GameObject (camera) that hears the sound; it holds no state.
public class AkAudioListener : UnityEngine.MonoBehaviour
{
}
