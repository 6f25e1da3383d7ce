// Stand-in for Unity's VideoPlayer (UnityEngine.Video): plays the video at url. Nothing is decoded or shown here;
// it keeps the url and whether it is playing.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public string url { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = !string.IsNullOrEmpty(url);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
