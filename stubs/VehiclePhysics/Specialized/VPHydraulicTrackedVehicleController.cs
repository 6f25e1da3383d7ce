// Stand-in for Vehicle Physics Pro's VPHydraulicTrackedVehicleController: a hydraulic tracked machine (excavator).
// The engine runs at least at fastIdleRpm; the tracks' sprockets turn up to maxTrackRpm. Makes the Engine block and the
// EnergyProvider (hydraulic pump) the machine's controls take their energy from.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    public class VPHydraulicTrackedVehicleController : VPTrackedVehicleController
    {
        public float fastIdleRpm = 1800.0f;
        public float maxTrackRpm = 14.0f;
        public float hydraulicEnergy = 200e3f;
        /// <summary>Radius (m) of the sprockets that drive the tracks.</summary>
        public float sprocketRadius = 0.4f;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            AddInternalObject(new EnergyProvider { availableEnergy = hydraulicEnergy });
        }

        protected override float TrackSpeed()
        {
            return engineBlock.working ? maxTrackRpm * 2.0f * Mathf.PI / 60.0f * sprocketRadius : 0.0f;
        }

        protected override void DoUpdateBlocks(float deltaTime)
        {
            engineBlock.idleRpmOverride = fastIdleRpm;
            base.DoUpdateBlocks(deltaTime);
        }
    }
}
