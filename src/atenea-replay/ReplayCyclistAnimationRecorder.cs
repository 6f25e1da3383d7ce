/*
 * Records a cyclist's TurningCoef animator parameter as one float per frame, writing a new value
 * only when it differs from the last one written. ReplayCyclistUtils holds the parameter hash that
 * the player shares.
 */
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayCyclistAnimationRecorder : ReplayBaseRecorder
    {
        private SMKTrafficVehicleGraphicsDescriptor descriptor;
        private Replay.DataTypes.ReplayFloatData currentStatus;

        public override RecorderID ID { get { return RecorderID.CYCLIST_ANIMATION; } }

        protected override void Init()
        {
            descriptor = GetComponent<SMKTrafficVehicleGraphicsDescriptor>();
            AnimatorUtils.InitAnimatorWithoutWarnings(descriptor.VehicleAnimator);
            currentStatus = GetAnimatorStatus();
        }

        protected override void WriteDefaultData()
        {
        }

        protected override void DoRecord()
        {
            currentStatus = GetAnimatorStatus();
            currentStatus.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // currentStatus changes only in DoRecord, so the comparison is with the last written
            // value, not the previous frame's.
            return !MathUtils.AreEquals(currentStatus.Value, GetAnimatorValue());
        }

        public override bool ShouldAddRecorder()
        {
            if (!ObjectUtil.IsNotNull(GetComponent<SMKTrafficVehicleGraphicsDescriptor>()))
            {
                return false;
            }

            // For example, "Cyclist_01" and "Vespa" pass, while "CyclistCrossing" fails because it
            // contains "Crossing".
            return (gameObject.name.Contains("Cyclist") || gameObject.name.Contains("Vespa")) && !gameObject.name.Contains("Crossing");
        }

        private Replay.DataTypes.ReplayFloatData GetAnimatorStatus() { return new Replay.DataTypes.ReplayFloatData(GetAnimatorValue()); }

        private float GetAnimatorValue()
        {
            if (!ObjectUtil.IsNull(descriptor.VehicleAnimator))
            {
                return descriptor.VehicleAnimator.GetFloat(ReplayCyclistUtils.TurningCoefId);
            }
            // With no animator the value is 0, so such an object records 0 on its forced first
            // frame.
            return 0;
        }
        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            Rate = 8;
        }
    }

    public class ReplayCyclistUtils
    {
        public static int TurningCoefId = Animator.StringToHash("TurningCoef");
    }
}
