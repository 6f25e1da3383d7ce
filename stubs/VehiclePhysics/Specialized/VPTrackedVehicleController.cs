// Stand-in for Vehicle Physics Pro's VPTrackedVehicleController: a tracked vehicle driven by a left and a right track
// input (-1 .. 1). Makes the Engine block.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    public class VPTrackedVehicleController : VehicleBase
    {
        public Engine.Settings engine = new Engine.Settings();

        [Range(-1, 1)] public float leftTrackInput = 0.0f;
        [Range(-1, 1)] public float rightTrackInput = 0.0f;

        protected Engine engineBlock { get; private set; }

        protected override void OnInitialize()
        {
            engineBlock = new Engine(engine);
            AddInternalObject(engineBlock);
        }
    }
}
