using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Plays the video stream of a Foscam IP camera on the instructor's panel. This host has no video player,
    /// so it only keeps the stream being shown and logs the changes.
    /// </summary>
    public class PlayVLC : MonoBehaviour
    {
        public string CurrentUrl { get; private set; }

        public bool IsPlaying { get; private set; }

        public void PlayFoscam(string url)
        {
            CurrentUrl = url;
            IsPlaying = true;
            Debug.Log("PlayVLC: playing camera stream " + url);
        }

        public void StopFoscam()
        {
            if (IsPlaying)
            {
                Debug.Log("PlayVLC: stopped camera stream " + CurrentUrl);
            }
            IsPlaying = false;
            CurrentUrl = null;
        }
    }
}
