using System.Linq;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the lights of the trainee's vehicle that it sits on (the light sets that VehicleLightsController fits
    /// under the vehicle once the exercise has loaded): whether each Light of its VehicleLightsDescriptor is on, in the
    /// order in which VehicleLightsSync sends them to the instructor's station, each time one changes.
    /// </summary>
    public class ReplayUserVehicleLightsRecorder : ReplayBaseRecorder
    {
        private ReplayMultipleBoolData data;

        public override RecorderID ID { get { return RecorderID.USER_VEHICLE_LIGHTS; } }

        protected override void Init()
        {
            data = new ReplayMultipleBoolData();
        }

        protected override void WriteDefaultData()
        {
        }

        protected override void DoRecord()
        {
            data = CurrentLights();
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return !data.SameAs(CurrentLights());
        }

        public override bool ShouldAddRecorder()
        {
            return true;
        }

        private ReplayMultipleBoolData CurrentLights()
        {
            var descriptor = GetComponentInChildren<VehicleLightsDescriptor>(true);
            if (ObjectUtil.IsNull(descriptor))
            {
                return new ReplayMultipleBoolData();
            }
            return new ReplayMultipleBoolData(ReplayUserVehicleLightsPlayer.LightSets(descriptor).SelectMany(set => set).Select(light => ObjectUtil.IsNotNull(light) && light.enabled).ToArray());
        }
    }
}
