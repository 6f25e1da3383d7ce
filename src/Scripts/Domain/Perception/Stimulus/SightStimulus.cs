using UnityEngine;

namespace Perception.Stimulus
{
    /// <summary>
    /// An entity around the vehicle: its transform (Source), its tags, whether it is in view and its
    /// closest distance to the vehicle.
    /// </summary>
    public class SightStimulus : StimulusBase
    {
        public MultiTag multiTag;

        public bool isVisible;

        public float minDistance;

        public SightStimulus(Transform source, float minDistance, bool isVisible, float memoryTime = DefaultMemoryTime)
            : base(Type.Sight, source, memoryTime)
        {
            multiTag = source != null ? source.GetComponentInParent<MultiTag>() : null;
            this.minDistance = minDistance;
            this.isVisible = isVisible;
        }

        public override void Refresh(StimulusBase stimulus)
        {
            base.Refresh(stimulus);
            SightStimulus sight = stimulus as SightStimulus;
            if (sight == null)
                return;
            minDistance = sight.minDistance;
            isVisible = sight.isVisible;
            if (sight.multiTag != null)
                multiTag = sight.multiTag;
        }
    }
}
