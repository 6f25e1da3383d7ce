using UnityEngine;

namespace Perception.Stimulus
{
    /// <summary>
    /// A bus stop ahead: Source is the bus stop's detection transform (two levels under its
    /// BusStopPassengersDescriptor), distance is its distance to the vehicle in metres.
    /// </summary>
    public class BusStopStimulus : StimulusBase
    {
        public float distance;

        public BusStopStimulus(Transform source, float distance, float memoryTime = DefaultMemoryTime)
            : base(Type.BusStop, source, memoryTime)
        {
            this.distance = distance;
        }

        public override void Refresh(StimulusBase stimulus)
        {
            base.Refresh(stimulus);
            BusStopStimulus busStop = stimulus as BusStopStimulus;
            if (busStop != null)
                distance = busStop.distance;
        }
    }
}
