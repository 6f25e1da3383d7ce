namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the world pose (position and euler rotation) of the GameObject it sits on, each time it has moved.
    /// Recorders of more specific objects (e.g. ReplayAGXTransformsRecorder) remove it from their GameObject.
    /// </summary>
    public class ReplayTransformRecorder : ReplayBaseRecorder
    {
        private DataTypes.ReplayTransformData data;

        public override RecorderID ID { get { return RecorderID.TRANSFORM; } }

        protected override void Init()
        {
            data = new DataTypes.ReplayTransformData();
        }

        protected override void WriteDefaultData()
        {
        }

        protected override void DoRecord()
        {
            data = new DataTypes.ReplayTransformData(transform);
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return ReplayUtils.HasMoved(transform);
        }

        public override bool ShouldAddRecorder()
        {
            return true;
        }
    }
}
