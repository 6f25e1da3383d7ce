namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// The breakdown controller on the root of a vehicle: a broken engine (or flat battery) stops and cannot be
    /// started, and the fuel runs out. The other breakdowns are shown and felt by the systems that listen to the
    /// controller (inputs, HUD, sounds, force feedback).
    /// </summary>
    public class BreakdownController : BaseBreakdownController
    {
        protected override void ApplyBreakdown(Breakdown breakdown)
        {
            Vehicle vehicle = GetComponent<Vehicle>();
            if (vehicle == null)
            {
                return;
            }

            bool broken = breakdown.IsBrokenDown;
            switch (breakdown.Id)
            {
                case Id.EngineFailure:
                case Id.EmptyBatteryFailure:
                    IEngine engine = vehicle.GetInteriorComponent<IEngine>();
                    if (engine != null) engine.BlockFuelFlow(broken);
                    IIgnitionController ignition = vehicle.GetInteriorComponent<IIgnitionController>();
                    if (ignition != null) ignition.SetBlocked(broken);
                    break;
                case Id.NoFuel:
                    IFuelTank tank = vehicle.GetInteriorComponent<IFuelTank>();
                    if (tank == null) break;
                    if (broken) tank.SetEmpty();
                    else tank.SetFull();
                    break;
            }
        }
    }
}
