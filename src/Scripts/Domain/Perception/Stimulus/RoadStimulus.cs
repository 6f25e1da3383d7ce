namespace Perception.Stimulus
{
    /// <summary>The traffic lane under the vehicle and whether the vehicle drives along it or against it.</summary>
    public class RoadStimulus : StimulusBase
    {
        public TSLaneInfo Lane { get; set; }

        public bool IsCorrectLane { get; set; }

        public bool IsOppositeDirection { get; set; }

        public RoadStimulus(object source, TSLaneInfo lane, bool isCorrectLane, bool isOppositeDirection, float memoryTime = DefaultMemoryTime)
            : base(Type.Traffic_Road, source, memoryTime)
        {
            Lane = lane;
            IsCorrectLane = isCorrectLane;
            IsOppositeDirection = isOppositeDirection;
        }

        public override void Refresh(StimulusBase stimulus)
        {
            base.Refresh(stimulus);
            RoadStimulus road = stimulus as RoadStimulus;
            if (road == null)
                return;
            Lane = road.Lane;
            IsCorrectLane = road.IsCorrectLane;
            IsOppositeDirection = road.IsOppositeDirection;
        }
    }
}
