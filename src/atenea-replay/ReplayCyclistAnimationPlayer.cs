/*
 * Replays a cyclist's turning animation. Each frame's single float is written into the animator's
 * TurningCoef parameter, and Pause and Unpause switch the animator off and on. Every method
 * returns early when the descriptor or its animator is missing.
 */
using System.IO;

using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayCyclistAnimationPlayer : ReplayBasePlayer<Replay.DataTypes.ReplayFloatData>
    {
        private SMKTrafficVehicleGraphicsDescriptor descriptor;
        public override void InitPlayer()
        {
            descriptor = GetComponent<SMKTrafficVehicleGraphicsDescriptor>();
            AnimatorUtils.InitAnimatorWithoutWarnings(descriptor.VehicleAnimator);
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
        }

        public override void Play(int index)
        {
            if (descriptor == null || descriptor.VehicleAnimator == null)
            {
                return;
            }
            var data = RecordData.Get(index);
            // Only the parameter is set; the animator turns it into a pose, and it stays disabled
            // while paused.
            descriptor.VehicleAnimator.SetFloat(ReplayCyclistUtils.TurningCoefId, data.Value);
        }

        public override void Pause()
        {
            if (descriptor == null || descriptor.VehicleAnimator == null)
            {
                return;
            }
            descriptor.VehicleAnimator.enabled = false;
        }

        public override void Unpause()
        {
            if (descriptor == null || descriptor.VehicleAnimator == null)
            {
                return;
            }
            descriptor.VehicleAnimator.enabled = true;
        }
    }
}
