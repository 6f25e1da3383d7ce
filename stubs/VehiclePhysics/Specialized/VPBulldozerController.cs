// Stand-in for Vehicle Physics Pro's VPBulldozerController: a tracked bulldozer with an automatic gearbox (steered and
// throttled through the data bus). Makes the Engine and Gearbox blocks.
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
    }
}
