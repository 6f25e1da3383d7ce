/*
 * Copies brake settings from its properties onto a diesel-electric controller and its data bus
 * each time Update runs, so nothing reaches the vehicle between calls. SetVehiclePhysics must run
 * first.
 */
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class RigidFrameHaulerBrakes : IRigidFrameHaulerBrakes, IVehiclePhysicsReliant
    {
        private VPDieselElectricController VPvehicle;

        public bool LoadDumpBrake { get; set; }

        public bool ParkingBrake { get; set; }


        public float ServiceBrake { get; set; }

        public float RetarderPedal { get; set; }


        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            VPvehicle = (VPDieselElectricController)vehiclebase;
        }

        public void Update()
        {
            VPvehicle.loadDumpBrakeSwitch = LoadDumpBrake;
            VPvehicle.parkingBrakeSwitch =  ParkingBrake;
            VPvehicle.data.Set(0, 4, Utils.Float2ODBII(ServiceBrake, 10000f));
            VPvehicle.data.Set(0, 3, ParkingBrake ? 10000 : 0);

            // Any service brake above 0.2 forces channel 2 to full (1.0) in place of the retarder
            // pedal; ServiceBrake 0.5 with RetarderPedal 0 still writes 1.
            if (ServiceBrake <= 0.2f)
                VPvehicle.data.Set(0, 2, Utils.Float2ODBII(RetarderPedal, 10000f));
            else
                VPvehicle.data.Set(0, 2, Utils.Float2ODBII(1f, 10000f));
        }
    }
}
