using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Plays back the world pose that a ReplayTransformRecorder recorded on the same object. The object's rigidbody is
    /// made kinematic, so that only the replay moves it. An object first recorded after the start (spawned during the
    /// exercise) is out of the scene before.
    /// </summary>
    public class ReplayTransformPlayer : ReplayBasePlayer<ReplayTransformData>
    {
        public override void InitPlayer()
        {
            var body = GetComponent<Rigidbody>();
            if (ObjectUtil.IsNotNull(body))
            {
                body.velocity = Vector3.zero;
                body.isKinematic = true;
            }
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
        }

        public override void Play(int index)
        {
            var data = RecordData.Get(index);
            if (ObjectUtil.IsNull(data))
            {
                return;
            }
            transform.position = data.Position;
            transform.eulerAngles = data.Rotation;
            var present = index >= RecordData.FirstIndex;
            if (gameObject.activeSelf != present)
            {
                gameObject.SetActive(present);
            }
        }
    }
}
