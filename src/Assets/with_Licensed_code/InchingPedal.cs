/*
 * Maps the inching pedal to the AGX clutch system every update. A released pedal (0) gives a fully
 * engaged clutch (1), and a fully pressed pedal disengages it. InjectDependencies must supply the
 * clutch system before the first OnUpdate.
 */
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    public class InchingPedal : BaseVehicleComponent, IInchingPedal {
        public float InchingPedalValue { get; set; }

        ClutchSystemAGX _clutchSystem;

        public override void OnUpdate() {
            base.OnUpdate();
            _clutchSystem.NormalizedClutch = 1f-InchingPedalValue;
        }

        public override void InjectDependencies(IContainer container) {
            _clutchSystem = container.GetVehicleComponent<ClutchSystemAGX>();
        }
    }
}
