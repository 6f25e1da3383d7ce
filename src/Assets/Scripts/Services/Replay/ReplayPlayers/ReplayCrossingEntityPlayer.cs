/*
 * Replays a crossing entity's stop event. InitPlayer must run before Play to fetch the
 * CrossingEntityMovement. LoadDefaultData reads and discards the 16-bit movement type that
 * ReplayCrossingEntityRecorder writes. Play stops the animation when the record at the given index
 * has Status true.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayCrossingEntityPlayer : ReplayBasePlayer<ReplayBoolData>
    {
        [Inject]
        private ISceneReplayService replayService;
        private CrossingEntityMovement crossingEntityMovement;
        private ReplayBoolData data;

        public override void InitPlayer()
        {
            crossingEntityMovement = GetComponent<CrossingEntityMovement>();
            data = new ReplayBoolData();
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            reader.ReadInt16();
        }

        public override void Play(int index)
        {
            data = RecordData.Get(index);
            if (data.Status)
            {
                crossingEntityMovement.StopAnimation();
            }
        }
    }
}
