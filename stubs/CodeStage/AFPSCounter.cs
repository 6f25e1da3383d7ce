// Stand-in for Code Stage's Advanced FPS Counter (CodeStage.AdvancedFPSCounter.AFPSCounter): while enabled it
// counts the frames rendered and keeps the frame rate of the last interval and its average since it was enabled.
// There is no screen here, so the counter's on-screen label is not drawn.
using UnityEngine;

namespace CodeStage.AdvancedFPSCounter
{
    public class AFPSCounter : MonoBehaviour
    {
        public readonly FPSCounterData fpsCounter = new FPSCounterData();

        private void OnEnable()
        {
            fpsCounter.Reset();
        }

        private void Update()
        {
            fpsCounter.AddFrame(Time.unscaledDeltaTime);
        }
    }

    public class FPSCounterData
    {
        /// <summary>Seconds over which LastValue is measured.</summary>
        public float updateInterval = 0.5f;

        private int intervalFrames;
        private float intervalTime;
        private int totalFrames;
        private float totalTime;

        /// <summary>Frames per second over the last whole interval.</summary>
        public int LastValue { get; private set; }

        /// <summary>Frames per second since the counter was enabled.</summary>
        public int LastAverageValue { get; private set; }

        internal void Reset()
        {
            intervalFrames = totalFrames = 0;
            intervalTime = totalTime = 0f;
            LastValue = LastAverageValue = 0;
        }

        internal void AddFrame(float deltaTime)
        {
            intervalFrames++;
            intervalTime += deltaTime;
            totalFrames++;
            totalTime += deltaTime;
            if (intervalTime >= updateInterval)
            {
                LastValue = Mathf.RoundToInt(intervalFrames / intervalTime);
                intervalFrames = 0;
                intervalTime = 0f;
            }

            LastAverageValue = totalTime > 0f ? Mathf.RoundToInt(totalFrames / totalTime) : 0;
        }
    }
}
