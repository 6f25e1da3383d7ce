/*
 * Ignition for an electric-engine vehicle that blocks the key unless the gearbox is in N and the
 * parking brake is on. On each key change it sets fuel blocking, derives the effective Status,
 * writes Status to bus channel 0, id 9, and raises OnKeyStatusChange. SetVehicle must run first,
 * because it resolves the engine, gearbox and brakes and resets everything to Off.
 */
using VehicleDynamics;
using VPSimulator.Vehicle;
using VehiclePhysics;
using VPSimulator.Vehicle.API;

namespace VehicleDynamics
{
    public class ElectricEnginelIgnitionController : IIgnitionController, IVehicleReliant
    {
        public IgnitionState Status { get; private set; }

        public IgnitionState KeyStatus { get; private set; }

        public bool IsBlocked { get; private set; }

        private VehicleBase vehicleBase;
        private float rpmThreshold;
        private IEngine engine;
        private IGearbox gearbox;
        private IRigidFrameHaulerBrakes brakes;

        public event KeyStatusChange OnKeyStatusChange;

        public void SetBlocked(bool isBlocked)
        {
            this.IsBlocked = isBlocked;
        }

        public void SetKeyStatus(IgnitionState newStatus)
        {
            if (newStatus != KeyStatus)
            {
                KeyStatus = newStatus;
                // Recomputed on every key change, which overrides whatever SetBlocked stored.
                IsBlocked = gearbox.GetAutomaticMode() != GearboxAutomaticGear.N || brakes.ParkingBrake == false;
                engine.BlockFuelFlow(IsBlocked);

                // When blocked, an engine above the threshold forces Off, Ignite is downgraded to
                // Drive, and other key states pass through. So turning to Ignite while in D gives
                // Drive, not a start.
                if (!IsBlocked)
                    Status = KeyStatus;
                else if (engine.Rpm() > rpmThreshold)
                    Status = IgnitionState.Off;
                else if (KeyStatus == IgnitionState.Ignite)
                    Status = IgnitionState.Drive;
                else
                    Status = KeyStatus;

                SetBus(Status);

                // Listeners receive the key position, which can differ from the Status written to
                // the bus.
                if (OnKeyStatusChange != null)
                    OnKeyStatusChange(KeyStatus);
            }
        }

        private void SetBus(IgnitionState newStatus)
        {
            vehicleBase.data.Set(0, 9, (int)newStatus);
        }

        public void SetVehicle(Vehicle v)
        {
            vehicleBase = v.VehicleBase;
            engine = v.GetInteriorComponent<IEngine>();
            gearbox = v.GetInteriorComponent<IGearbox>();
            brakes = v.GetInteriorComponent<IRigidFrameHaulerBrakes>();

            IsBlocked = false;
            // Half the engine's minimum RPM; for example, a MinRpm of 800 gives 400.
            rpmThreshold = engine.MinRpm * 0.5f;

            KeyStatus = IgnitionState.Off;
            Status = KeyStatus;

            SetBus(KeyStatus);
        }
    }
}
