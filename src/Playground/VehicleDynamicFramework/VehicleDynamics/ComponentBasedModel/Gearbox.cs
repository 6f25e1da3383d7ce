/*
 * Adapts a serialized GearboxController to the IGearbox interface: the vehicle is fetched from the
 * container during injection, handed to the controller in InitWithDependencies, and every query or
 * command is then forwarded unchanged. The controller reference must be assigned in the inspector,
 * since nothing here creates it.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
    public class Gearbox : BaseVehicleComponent, IGearbox
    {
        [SerializeField] private GearboxController gearboxController;

        private VehicleBase vehicle;

        public override void InjectDependencies(IContainer container)
        {
            // Depends on a component such as VPPGetter answering for VehicleBase; if none does,
            // null reaches the controller in the next pass.
            vehicle = container.GetVehicleComponent<VehicleBase>();
        }

        public override void InitWithDependencies()
        {
            // Runs after every component's InjectDependencies, so vehicle is already set here.
            gearboxController.SetVehiclePhysics(vehicle);
        }

        public bool IsManual()
        {
            return gearboxController.IsManual();
        }

        public bool IsAutomatic()
        {
            return gearboxController.IsAutomatic();
        }

        public int Gear()
        {
            return gearboxController.Gear();
        }

        public bool IsShifting()
        {
            return gearboxController.IsShifting();
        }

        public GearboxType Type()
        {
            return gearboxController.Type();
        }

        public GearboxAutomaticGear GetAutomaticMode()
        {
            return gearboxController.GetAutomaticMode();
        }

        public bool IsBlocked => gearboxController.isBlocked;

        public int ForwardGearCount => gearboxController.ForwardGearCount;

        public int ReverseGearCount => gearboxController.ReverseGearCount;

        public bool SetManualGear(int gear)
        {
            return gearboxController.SetManualGear(gear);
        }

        public void ShiftManualGear(int shift)
        {
            gearboxController.ShiftManualGear(shift);
        }

        public void SetAutomaticMode(int mode)
        {
            gearboxController.SetAutomaticMode(mode);
        }

        public void ShiftAutomaticMode(int shift)
        {
            gearboxController.ShiftAutomaticMode(shift);
        }

        public void SetBlocked(bool isBlocked)
        {
            gearboxController.SetBlocked(isBlocked);
        }

        public override void RefreshDependencies()
        {
            // Runs when the vehicle's RefreshInternalDependencies fans out to the components.
            gearboxController.GetInternalObject();
        }
    }
}
