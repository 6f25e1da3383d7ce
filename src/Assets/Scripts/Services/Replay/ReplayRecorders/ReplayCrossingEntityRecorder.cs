/*
 * Records at most one event per entity: the moment CrossingEntityMovement.Stop first reads true.
 * HasToRecord latches the stop flag and prepares a true record, and DoRecord writes it for
 * ReplayCrossingEntityPlayer to turn into StopAnimation. Default data holds the movement type as a
 * 16-bit value.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayCrossingEntityRecorder : ReplayBaseRecorder
    {
        private CrossingEntityMovement crossingEntityMovement;
        private bool stop;
        private ReplayBoolData data;
        private ReplayBoolData nextData;

        public override RecorderID ID
        {
            get { return RecorderID.CROSSING_ENTITY_ANIMATOR; }
        }

        protected override void Init()
        {
            crossingEntityMovement = GetComponent<CrossingEntityMovement>();
            data = new ReplayBoolData(false);
            nextData = new ReplayBoolData(false);
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)crossingEntityMovement.Type);
        }

        protected override void DoRecord()
        {
            data = nextData;
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // Once stop is set, later checks return false even if Stop changes again.
            if (!stop && crossingEntityMovement.Stop)
            {
                nextData = new ReplayBoolData(true);
                stop = true;
                return true;
            }
            return false;
        }

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<CrossingEntityMovement>());
        }
    }
}
