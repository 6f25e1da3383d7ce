/*
 * Records the world pose of the first child of an object that has a CameraPivotDescritor. A
 * snapshot is written only when ReplayUtils.HasMoved reports that the child has moved, and nothing
 * is written as default data.
 */
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayCameraPivotRecorder : ReplayBaseRecorder
    {
        private GameObject child;
        private DataTypes.ReplayTransformData data;

        public override RecorderID ID { get { return RecorderID.CAMERAPIVOT; } }

        protected override void Init()
        {
            data = new DataTypes.ReplayTransformData();
            child = transform.GetChild(0).gameObject;
        }

        protected override void WriteDefaultData()
        {
        }

        protected override void DoRecord()
        {
            data = new DataTypes.ReplayTransformData(child.transform);
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return ReplayUtils.HasMoved(child.transform);
        }

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<CameraPivotDescritor>());
        }
        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            // 2500 KB reserves a 2,500,000-byte stream; Rate keeps the base value of 4.
            MemoryReservationInKiloBytes = 2500;
        }
    }
}
