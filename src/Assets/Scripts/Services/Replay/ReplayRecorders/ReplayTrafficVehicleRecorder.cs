using System;
using TellaDor.Services.Replay.DataTypes;
using VehicleFactory;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records a traffic vehicle that the traffic vehicle factory built (its root is named after its TrafficVehicleInfo.Id,
    /// which the stream starts with, so that the replay builds one of the same kind): its world pose and whether it is
    /// in the scene (the spawner parks the cars that it does not drive), each time they change.
    /// </summary>
    public class ReplayTrafficVehicleRecorder : ReplayBaseRecorder
    {
        private TrafficVehicleInfo.Id vehicleId;
        private ReplayActiveTransformData data;

        public override RecorderID ID { get { return RecorderID.TRAFFIC_VEHICLE; } }

        protected override void Init()
        {
            data = new ReplayActiveTransformData();
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)vehicleId);
        }

        protected override void DoRecord()
        {
            data = new ReplayActiveTransformData(transform);
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            var moved = transform.HasMoved();
            return moved || data.Active != gameObject.activeInHierarchy;
        }

        public override bool ShouldAddRecorder()
        {
            return Enum.TryParse(gameObject.name, out vehicleId);
        }
    }
}
