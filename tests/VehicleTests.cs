using System.Linq;
using TellaDor.Services;
using TellaDor.Vehicles;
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
            Engine.Run(5);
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
        public void TheCarSteersAroundACorner()
        {
            var dynamics = Spawn("CarPractice", out _);
            StartEngine(dynamics);
            MoveOffInFirstGear(dynamics, 0.5f);
            var heading = dynamics.VehicleBase.transform.forward;

            dynamics.VehicleBase.data.Set(Channel.Input, InputData.Steering, 10000);
            Engine.Run(30);

            var turned = dynamics.VehicleBase.transform.forward;
            Assert.True(Vector3.Angle(heading, turned) > 10f);
            Assert.True(Vector3.Cross(heading, turned).y > 0f);
        }

        [Fact]
        public void TheBusHoldsInParkDrivesInDriveShiftingUpAndItsRampAndDoorsWork()
        {
            var dynamics = Spawn("BusPractice", out var player);
            var gearbox = dynamics.GetInteriorComponent<IGearbox>();
            Assert.True(gearbox.IsAutomatic());
            StartEngine(dynamics);

            gearbox.SetAutomaticMode((int)Gearbox.AutomaticGear.P);
            dynamics.VehicleBase.data.Set(Channel.Input, InputData.Throttle, 10000);
            Engine.Run(30);
            Assert.Equal(0f, Utils.SpeedInMeterPerSecond(dynamics.VehicleBase));

            gearbox.SetAutomaticMode((int)Gearbox.AutomaticGear.D);
            Engine.Run(240);
            Assert.True(Utils.SpeedInMeterPerSecond(dynamics.VehicleBase) > 5f);
            Assert.True(gearbox.Gear() > 1);

            dynamics.VehicleBase.data.Set(Channel.Input, InputData.Throttle, 0);
            dynamics.GetInteriorComponent<IBrakes>().SetBrakesInput(1f);
            Engine.Run(120);
            var ramp = dynamics.GetInteriorComponent<IRampControl>();
            ramp.Extend();
            Engine.Run(60);
            Assert.True(ramp.IsMoving);
            Assert.True(dynamics.GetInteriorComponent<IBrakes>().IsBlocked);
            var model = player.Container.Resolve<IVehicleService>().MainVehicle.Model3D;
            Assert.True(model.GetComponent<RampDescriptor>().ramp.localPosition.x > 0.1f);

            dynamics.GetInteriorComponent<IDoorCollection>().ToogleMainDoor();
            Assert.True(model.GetComponent<DoorsHandler>().doorsDescritors[0].animator.GetBool("IsOpen"));
        }

        [Fact]
        public void ThePickupsTransferLowersItsGearingAndItsChainsAreRefusedOutOfTheSnow()
        {
            var dynamics = Spawn("PickupPractice", out var player);
            var transfer = dynamics.GetInteriorComponent<ITransfer>();
            var vpp = (VPVehicleController)dynamics.VehicleBase;
            Assert.NotNull(dynamics.GetInteriorComponent<IInclinometer>());

            transfer.SetTransferInput(TransferState.FourL);
            Assert.True(vpp.differential.gearRatio > 10f);
            transfer.SetDifferentialBlock(true);
            Assert.Equal(Differential.Type.Locked, vpp.differential.type);

            var pickup = (UserVehiclePickup)player.Container.Resolve<IVehicleService>().MainVehicle;
            var environment = player.Container.Resolve<TellaDor.Services.EnvironmentService.IEnvironmentService>();
            environment.SetModifier(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.SNOW);
            transfer.SetChains();
            Assert.True(pickup.activeChains);

            environment.SetModifier(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.RAINY);
            Assert.False(pickup.activeChains);
            transfer.SetChains();
            Assert.True(pickup.incompatibleWeather);
            Assert.False(pickup.activeChains);
        }

        [Fact]
        public void TheForkliftRaisesItsForksAndTheirModelFollows()
        {
            var dynamics = Spawn("ForkliftPractice", out var player);
            StartEngine(dynamics);
            var fork = dynamics.GetInteriorComponent<IFork>();
            var model = player.Container.Resolve<IVehicleService>().MainVehicle.Model3D.GetComponent<ForkliftDescriptor>().Fork;
            var height = model.position.y;

            fork.SetLiftInput(1f);
            Engine.Run(60);

            Assert.True(fork.Lift > 0.05f);
            Assert.True(model.position.y > height + 0.2f);
        }

        private static Vehicle Spawn(string exercise, out Host.Player player)
        {
            player = BehindTheChecks.LoadExercise(exercise);
            return (Vehicle)player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;
        }

        private static void StartEngine(Vehicle dynamics)
        {
            var ignition = dynamics.GetInteriorComponent<IIgnitionController>();
            ignition.SetKeyStatus(IgnitionState.Ignite);
            Engine.Run(2);
            ignition.SetKeyStatus(IgnitionState.Drive);
            Engine.Run(1);
        }

        /// <summary>Clutch in, first gear, throttle, and the clutch let out over a second.</summary>
        private static void MoveOffInFirstGear(Vehicle dynamics, float throttle)
        {
            var input = dynamics.GetInteriorComponent<IVehicleInput>();
            input.SetClutchPedal(1f);
            dynamics.GetInteriorComponent<IGearbox>().SetManualGear(1);
            dynamics.VehicleBase.data.Set(Channel.Input, InputData.Throttle, (int)(throttle * 10000));
            for (int i = 0; i <= 10; i++)
            {
                input.SetClutchPedal(1f - i / 10f);
                Engine.Run(6);
            }
        }

        [Fact]
        public void AVehicleTypeTheDatabaseDoesNotHoldFailsTheLoad()
        {
            var player = BehindTheChecks.Boot();
            BehindTheChecks.EnterCpf(player, BehindTheChecks.FreeTrainee);
            BehindTheChecks.ChooseExercise(player, "FreePractice");
            BehindTheChecks.RunTo(player, Host.SimulatorFsm.ExerciseConfirmation);
            player.Container.Resolve<IContextService>().OriginalExerciseParameteres["VEHICLE_TYPE"] = "NO_SUCH_VEHICLE";
            player.SimulatorFsm.SendEvent(Host.SimulatorFsm.Accept);

            Assert.False(player.Run(1800));
            Assert.Contains("Vehicle [NO_SUCH_VEHICLE] is not in the vehicle database", player.FailReason);
            Assert.Null(player.Container.Resolve<IVehicleService>().MainVehicle);
        }
    }
}
