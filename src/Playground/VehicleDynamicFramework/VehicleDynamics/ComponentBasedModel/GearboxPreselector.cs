/*
 * Wraps a serialized GearPreselector as a vehicle component: it receives the vehicle found through
 * the container, is ticked each frame through OnUpdate, and forwards preselection commands and
 * state unchanged.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
    public class GearboxPreselector : BaseVehicleComponent, IGearPreselector
    {
        private VehicleBase vehicle;
        [SerializeField] private GearPreselector gearPreselector;

        public int PreselectedGear => gearPreselector.PreselectedGear;

        public bool HasPreselectedGear => gearPreselector.HasPreselectedGear;

        public override void InjectDependencies(IContainer container)
        {
            vehicle = container.GetVehicleComponent<VehicleBase>();
        }

        public override void InitWithDependencies()
        {
            gearPreselector.SetVehiclePhysics(vehicle);
        }

        public override void OnUpdate()
        {
            // Called from the vehicle's Update loop, so the preselector advances only once the
            // vehicle's Init has built the container.
            gearPreselector.Update();
        }

        public void PreselectNeutral()
        {
            gearPreselector.PreselectNeutral();
        }

        public void ResetPreseletedGear()
        {
            gearPreselector.ResetPreseletedGear();
        }

        public void PreselectGear(int delta)
        {
            gearPreselector.PreselectGear(delta);
        }

        public void SetBlocked(bool isBlocked)
        {
            gearPreselector.SetBlocked(isBlocked);
        }
    }
}
