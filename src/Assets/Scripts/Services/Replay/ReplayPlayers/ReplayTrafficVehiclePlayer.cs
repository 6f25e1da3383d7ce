using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Plays back a traffic vehicle that ReplayTrafficVehicleRecorder recorded, on one of the same kind that the replay
    /// built: it is in the scene, where it was, when it was. Its bodies are made kinematic, so that only the replay
    /// moves it.
    /// </summary>
    public class ReplayTrafficVehiclePlayer : ReplayBasePlayer<ReplayActiveTransformData>
    {
        public override void InitPlayer()
        {
            foreach (var body in GetComponentsInChildren<Rigidbody>(true))
            {
                body.velocity = Vector3.zero;
                body.isKinematic = true;
            }
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            reader.ReadInt16();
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
            if (gameObject.activeSelf != data.Active)
            {
                gameObject.SetActive(data.Active);
            }
        }
    }
}
