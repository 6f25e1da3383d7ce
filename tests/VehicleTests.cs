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
        public void TheTruckEngineStallsRefusesABlockedKeyAndStopsWithoutFuelOrWithAnEngineFailure()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var truck = player.Container.Resolve<IVehicleService>().MainVehicle;
            var dynamics = (Vehicle)truck.Dynamics;
            var engine = dynamics.GetInteriorComponent<IEngine>();
            var ignition = dynamics.GetInteriorComponent<IIgnitionController>();
            var tank = dynamics.GetInteriorComponent<IFuelTank>();
            void Start()
            {
                ignition.SetKeyStatus(IgnitionState.Ignite);
                Engine.Run(2);
                ignition.SetKeyStatus(IgnitionState.Drive);
                Engine.Run(2);
            }

            Start();
            dynamics.GetInteriorComponent<IBrakes>().SetBrakesInput(1f);
            dynamics.GetInteriorComponent<IGearbox>().SetManualGear(1);
            Engine.Run(10);
            Assert.True(engine.IsStalled());
            Assert.False(engine.IsWorking());
            dynamics.GetInteriorComponent<IGearbox>().SetManualGear(0);

            ignition.SetBlocked(true);
            Start();
            Assert.False(engine.IsWorking());
            ignition.SetBlocked(false);
            Start();
            Assert.True(engine.IsWorking());

            truck.BreakdownController.Toogle(VehicleDynamics.Breakdown.Id.EngineFailure);
            Engine.Run(2);
            Assert.False(engine.IsWorking());
            truck.BreakdownController.RepairAll();
            ignition.SetKeyStatus(IgnitionState.Off);
            Start();
            Assert.True(engine.IsWorking());

            tank.SetEmpty();
            Engine.Run(3);
            Assert.False(engine.IsWorking());
            Assert.True(tank.IsReserve());
        }

        [Fact]
        public void ARespawnPutsTheTruckAndItsTrailerAtTheOtherSpawnPoint()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var service = player.Container.Resolve<IVehicleService>();
            int started = 0, completed = 0;
            service.OnStartSpawn += () => started++;
            service.OnCompletedSpawn += () => completed++;
            var point = player.Container.Resolve<ISpawnPointService>().GetSpawnPointByIndex(2);

            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            Engine.Run(2);

            var truck = service.MainVehicle.Transform;
            var trailer = service.Trailers.Single().Transform;
            Assert.Equal(1, started);
            Assert.Equal(1, completed);
            Assert.True(Vector3.Distance(point.CalculatedSpawnPoint, truck.position) < 5f);
            Assert.True(Vector3.Angle(point.transform.forward, truck.forward) < 1f);
            Assert.True(Vector3.Dot(trailer.position - truck.position, truck.forward) < -5f);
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
