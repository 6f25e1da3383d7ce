/*
 * Wraps a VPBulldozerController so callers can set two bulldozer control inputs through the
 * IBulldozer interface. SetVehiclePhysics must run first to bind the controller. If the given base
 * is not a VPBulldozerController, the as-cast leaves the field null. Each setter keeps the raw
 * value in a readable property, converts it with Utils.Float2ODBII at factor 10000, and writes it
 * into channel 0 of the controller's data table.
 */
using UnityEngine;
using VehiclePhysics.Specialized;

namespace VehicleDynamics {
    public class Bulldozer : IBulldozer {

        VPBulldozerController bulldozerController;

        public void SetVehiclePhysics(VehiclePhysics.VehicleBase vehiclebase) {
            bulldozerController = vehiclebase as VPBulldozerController;
        }

        public bool IsContraRotating { get; set; }

        public float IdleControlInput { get; private set; }
        public float DeceleratorControlInput { get; private set; }

        public void SetIdleControlInput(float input) {
            IdleControlInput = input;
            // The idle input goes to slot 1 and the decelerator input to slot 4. Both setters use
            // the same 10000 scale factor.
            bulldozerController.data.Set(0, 1, Utils.Float2ODBII(input, 10000f));
        }

        public void SetDeceleratorInput(float input) {
            DeceleratorControlInput = input;
            bulldozerController.data.Set(0, 4, Utils.Float2ODBII(input, 10000f));
        }
    }
}
