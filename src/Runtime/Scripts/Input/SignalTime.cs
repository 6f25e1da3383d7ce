namespace VehicleDynamics.Input
{
    /// <summary>
    /// Tells a short press from a long one, fed each frame with the time the button has been held (0 when released):
    /// IsShortTimePulse is true on the frame a press shorter than the long time ends; IsLongTime is true on the frame
    /// the press reaches the long time.
    /// </summary>
    public class SignalTime
    {
        private readonly float longTime;
        private float lastTime;

        public bool IsShortTimePulse { get; private set; }

        public bool IsLongTime { get; private set; }

        public SignalTime(float longTime)
        {
            this.longTime = longTime;
        }

        public void SetSignalTime(float time)
        {
            IsShortTimePulse = time <= 0f && lastTime > 0f && lastTime < longTime;
            IsLongTime = time >= longTime && lastTime < longTime;
            lastTime = time;
        }
    }
}
