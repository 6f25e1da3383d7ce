// Stand-in for Vehicle Physics Pro's VPHydraulicTrackedVehicleController: a hydraulic tracked machine (excavator).
// The engine runs at least at fastIdleRpm; the tracks turn up to maxTrackRpm. Makes the Engine block and the
// EnergyProvider (hydraulic pump) the machine's controls take their energy from.
namespace VehiclePhysics.Specialized
{
    public class VPHydraulicTrackedVehicleController : VPTrackedVehicleController
    {
        public float fastIdleRpm = 1800.0f;
        public float maxTrackRpm = 14.0f;
        public float hydraulicEnergy = 200e3f;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            AddInternalObject(new EnergyProvider { availableEnergy = hydraulicEnergy });
        }

        protected override void DoUpdateBlocks(float deltaTime)
        {
            engineBlock.idleRpmOverride = fastIdleRpm;
            base.DoUpdateBlocks(deltaTime);
        }
    }
}
