// Stand-in for Vehicle Physics Pro's VPBulldozerController: a tracked bulldozer with an automatic gearbox (steered and
// throttled through the data bus). Makes the Engine and Gearbox blocks; the decelerator pedal (the clutch input of the
// bus) slows the tracks down.
namespace VehiclePhysics.Specialized
{
    public class VPBulldozerController : VPTrackedVehicleController
    {
        public Gearbox.Settings gearbox = new Gearbox.Settings { type = Gearbox.Type.Automatic, forwardGearRatios = new[] { 3.0f, 2.0f, 1.2f }, reverseGearRatios = new[] { 3.0f, 2.0f, 1.2f } };

        protected override void OnInitialize()
        {
            base.OnInitialize();
            AddInternalObject(new Gearbox(gearbox));
        }

        protected override float TrackSpeed()
        {
            float decelerator = UnityEngine.Mathf.Clamp01(data.Get(Channel.Input, InputData.Clutch) / 10000.0f);
            return base.TrackSpeed() * (1.0f - decelerator);
        }
    }
}
