using System.Linq;
using TellaDor.Services;
using UnityEngine;
using Engine = UnityEngine.StandIn.Engine;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;

namespace Program.Tests
{
    public class VehicleTests
    {
        [Fact]
        public void TheTruckSpawnsAtItsSpawnPointThenStartsMovesStopsAndBurnsFuel()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var service = player.Container.Resolve<IVehicleService>();
            var truck = service.MainVehicle;
            var trailer = service.Trailers.Single();
            Assert.True(truck.IsReady && trailer.IsReady);
            var spawnPoint = player.Container.Resolve<ISpawnPointService>().GetSpawnPointByIndex(1).CalculatedSpawnPoint;
            Assert.True(Vector3.Distance(spawnPoint, truck.Transform.position) < 5f);
            bool told = false;
            service.SubscribeVehicleReady(() => told = true);
            Assert.True(told);

            var dynamics = (Vehicle)truck.Dynamics;
            var bus = dynamics.VehicleBase.data;
            var engine = dynamics.GetInteriorComponent<IEngine>();
            var ignition = dynamics.GetInteriorComponent<IIgnitionController>();
            var gearbox = dynamics.GetInteriorComponent<IGearbox>();
            var input = dynamics.GetInteriorComponent<IVehicleInput>();
            var tank = dynamics.GetInteriorComponent<IFuelTank>();
            var start = truck.Transform.position;
            var trailerStart = trailer.Transform.position;

            ignition.SetKeyStatus(IgnitionState.Ignite);
            Engine.Run(2);
            ignition.SetKeyStatus(IgnitionState.Drive);
            input.SetClutchPedal(1f);
            gearbox.SetManualGear(1);
            Engine.Run(2);
            Assert.True(engine.IsWorking());
            Assert.Equal(1, gearbox.Gear());

            bus.Set(Channel.Input, InputData.Throttle, 6000);
            for (int i = 0; i < 12; i++)
            {
                input.SetClutchPedal(1f - i / 11f);
                Engine.Run(5);
            }

            Engine.Run(60);
            Assert.True(engine.IsWorking());
            Assert.True(Utils.SpeedInMeterPerSecond(dynamics.VehicleBase) > 2f);
            Assert.True(Vector3.Dot(truck.Transform.position - start, truck.Transform.forward) > 2f);
            Assert.True(Vector3.Dot(trailer.Transform.position - trailerStart, truck.Transform.forward) > 2f);
            Assert.True(tank.Quantity < tank.Capacity);

            bus.Set(Channel.Input, InputData.Throttle, 0);
            input.SetClutchPedal(1f);
            dynamics.GetInteriorComponent<IBrakes>().SetBrakesInput(1f);
            Engine.Run(60);
            Assert.Equal(0f, Utils.SpeedInMeterPerSecond(dynamics.VehicleBase));
            Assert.True(engine.IsWorking());
        }

        [Fact]
        public void AVehicleTypeTheDatabaseDoesNotHoldFailsTheLoad()
        {
            var player = new Host.Player(TellaDor.SimulatorModes.Mode.Simulation, "FreePractice");
            player.Boot();
            player.Container.Resolve<IContextService>().OriginalExerciseParameteres["VEHICLE_TYPE"] = "NO_SUCH_VEHICLE";

            Assert.False(player.Run(1800));
            Assert.Contains("Vehicle [NO_SUCH_VEHICLE] is not in the vehicle database", player.FailReason);
            Assert.Null(player.Container.Resolve<IVehicleService>().MainVehicle);
        }
    }
}
