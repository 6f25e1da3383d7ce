namespace Perception.Stimulus
{
    /// <summary>
    /// A traffic network point reserved by another road user (a car, or a pedestrian on a crossing) that the
    /// vehicle has stepped on.
    /// </summary>
    public class TrafficReservedNodeStimulus : StimulusBase
    {
        public TSPoints Node { get; set; }

        public bool PedestrianNode { get; set; }

        public TrafficReservedNodeStimulus(TSPoints node, bool pedestrianNode, float memoryTime = DefaultMemoryTime)
            : base(Type.Traffic_Node, node, memoryTime)
        {
            Node = node;
            PedestrianNode = pedestrianNode;
        }
    }
}
