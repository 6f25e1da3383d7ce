namespace Perception.Stimulus
{
    /// <summary>
    /// A priority signal the vehicle is approaching (stop sign, traffic light, give way) and how far the driver
    /// has gone through the intersection it rules.
    /// </summary>
    public class PrioritySignalStimulus : StimulusBase
    {
        public enum SignalType
        {
            Stop,
            TrafficLight,
            GiveWay
        }

        /// <summary>The driver's progress through the intersection ruled by the signal.</summary>
        public enum IntersectionStatus
        {
            NotExecuting,
            Doing,
            Finished
        }

        public SignalType signalType;

        public IntersectionStatus Status { get; set; }

        public TSTrafficLight.LightType LightColor { get; set; }

        public PrioritySignalStimulus(object source, SignalType signalType, float memoryTime = DefaultMemoryTime)
            : base(Type.Traffic_Signal, source, memoryTime)
        {
            this.signalType = signalType;
            Status = IntersectionStatus.NotExecuting;
        }

        public override void Refresh(StimulusBase stimulus)
        {
            base.Refresh(stimulus);
            PrioritySignalStimulus signal = stimulus as PrioritySignalStimulus;
            if (signal == null)
                return;
            LightColor = signal.LightColor;
            if (signal.Status > Status)
                Status = signal.Status;
        }
    }
}
