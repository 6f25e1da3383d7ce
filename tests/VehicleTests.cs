using System.Linq;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using Engine = UnityEngine.StandIn.Engine;
using VehicleDynamics;
using VehicleDynamics.Cargo;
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
            SwitchOffTheControls(truck);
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
            SwitchOffTheControls(truck);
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
            Engine.Run(5);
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
        public void TheSemiTrailerCarriesTheExercisesLoadAndTheTrucksPreselectedGearEngagesWithTheClutch()
        {
            var dynamics = Spawn("FreePractice", out var player);
            var trailer = player.Container.Resolve<IVehicleService>().Trailers.Single();
            Assert.Equal(0.5f, trailer.Dynamics.GetInteriorComponent<ICargo>().FillLevel());
            Assert.Equal(7000f + 12000f, ((Vehicle)trailer.Dynamics).VehicleBase.cachedRigidbody.mass);

            StartEngine(dynamics);
            var gearbox = dynamics.GetInteriorComponent<IGearbox>();
            var input = dynamics.GetInteriorComponent<IVehicleInput>();
            dynamics.GetInteriorComponent<IBrakes>().SetBrakesInput(1f);
            input.SetClutchPedal(1f);
            gearbox.SetManualGear(1);
            Engine.Run(15);
            dynamics.GetInteriorComponent<IGearPreselector>().PreselectGear(-1);
            input.SetClutchPedal(0.5f);
            Engine.Run(2);
            Assert.Equal(1, gearbox.Gear());
            input.SetClutchPedal(1f);
            Engine.Run(3);
            Assert.Equal(2, gearbox.Gear());
        }

        [Fact]
        public void TheTrucksWindshieldShowsTheRainOfARainyExerciseUntilTheWeatherChanges()
        {
            var player = BehindTheChecks.LoadExerciseWith("FreePractice", ("WEATHER_TYPE", "RAINY"));
            var glass = player.Container.Resolve<IVehicleService>().MainVehicle.Model3D.GetComponent<VehicleMeshDescriptor>().mainSkinnedMesh.materials[2];
            Assert.Equal(1f, glass.GetFloat("_Rain"));

            player.Container.Resolve<TellaDor.Services.EnvironmentService.IEnvironmentService>().SetModifier(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.SUNNY);

            Assert.Equal(0f, glass.GetFloat("_Rain"));
        }

        [Fact]
        public void TheCarsSpeedLimiterCapsItsSpeed()
        {
            var dynamics = Spawn("CarPractice", out _);
            StartEngine(dynamics);
            MoveOffInFirstGear(dynamics, 1f);
            Engine.Run(30);
            var speedControl = dynamics.GetInteriorComponent<ISpeedControlDevice>();
            speedControl.SetSpeedLimiterEnabled(true);
            Assert.True(Utils.SpeedInMeterPerSecond(dynamics.VehicleBase) * 3.6f > 30f);

            speedControl.ActiveAndSetCurrentSpeedAsSpeedLimit();
            var limit = speedControl.SpeedLimit;
            Engine.Run(60);
            Assert.True(Utils.SpeedInMeterPerSecond(dynamics.VehicleBase) * 3.6f <= limit + 1f);
        }

        [Fact]
        public void TheCarsPerceptionTellsTheConeItTouchesAndTheEscapeLaneBrakesIt()
        {
            var dynamics = Spawn("CarPractice", out var player);
            var perception = (Perception.VehiclePerceptionController)player.Container.Resolve<IVehicleService>().MainVehicle.PerceptionController;
            int cones = 0;
            bool braking = false;
            perception.OnConeCollision += () => cones++;
            perception.OnEmergencyArea += inArea => braking = inArea;
            var spawner = player.Container.Resolve<IVehicleSpawnerService>();
            spawner.RequestSpawnAt(2);
            Engine.Run(2);
            StartEngine(dynamics);

            // The course cone 12 m ahead of spawn point 2.
            MoveOffInFirstGear(dynamics, 0.5f);
            Assert.True(Engine.RunUntil(() => cones > 0, 300));
            Engine.Run(30);
            Assert.Equal(1, cones);
            Assert.False(braking);

            // From spawn point 4 onto the escape lane, 40 m ahead.
            spawner.RequestSpawnAt(4);
            Engine.Run(2);
            MoveOffInFirstGear(dynamics, 1f);
            Engine.Run(20);
            var speed = Utils.SpeedInMeterPerSecond(dynamics.VehicleBase);
            Assert.True(Engine.RunUntil(() => braking, 600));
            Engine.Run(50);
            Assert.True(Utils.SpeedInMeterPerSecond(dynamics.VehicleBase) < speed / 2f);

            // Its debug overlay (the parking button, action 90) lists what it perceives.
            Input.SetKey(KeyCode.P, true);
            Engine.Run(2);
            Input.SetKey(KeyCode.P, false);
            Engine.Run(1);
            Assert.Contains("TestlandEscapeLane : Visible: True", UnityEngine.StandIn.IMGUIPass.Drawn);
        }

        [Theory]
        [InlineData("PickupPractice")]
        [InlineData("BusPractice")]
        public void ThePickupAndTheBusAreBrakedOnTheEscapeLane(string exercise)
        {
            var dynamics = Spawn(exercise, out var player);
            bool braking = false;
            player.Container.Resolve<IVehicleService>().MainVehicle.PerceptionController.OnEmergencyArea += inArea => braking = inArea;
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(4);
            Engine.Run(2);
            StartEngine(dynamics);

            // From spawn point 4 onto the escape lane, 45 m ahead, at full throttle in first gear (the bus in drive): braked
            // to half its speed over some metres, not in a step or two. The bus's body, 6 m ahead of its perception, is in
            // the lane before the perception is within 5 m of it.
            var gearbox = dynamics.GetInteriorComponent<IGearbox>();
            if (gearbox.IsAutomatic()) gearbox.SetAutomaticMode((int)Gearbox.AutomaticGear.D);
            MoveOffInFirstGear(dynamics, 1f);
            Assert.True(Engine.RunUntil(() => braking, 500));
            var speed = Utils.SpeedInMeterPerSecond(dynamics.VehicleBase);
            var start = dynamics.VehicleBase.transform.position;
            Assert.True(Engine.RunUntil(() => Utils.SpeedInMeterPerSecond(dynamics.VehicleBase) < speed / 2f, 30));
            Assert.True(Vector3.Distance(start, dynamics.VehicleBase.transform.position) > 1f);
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
            // Its own shifts, the pedal held, are not the driver's gear shifts while accelerating (001).
            Assert.DoesNotContain(player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().infractionHistoryLog, entry => entry.InfractionErrorId == "001");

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
        public void ThePickupsTransferLowersItsGearingAndItsChainsGripInTheSnowAndAreRefusedOutOfIt()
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
            var grip = vpp.tireFriction.settings.peak.y;
            transfer.SetChains();
            Assert.True(pickup.activeChains);
            Assert.True(vpp.tireFriction.settings.peak.y > grip);

            environment.SetModifier(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.RAINY);
            Assert.False(pickup.activeChains);
            transfer.SetChains();
            Assert.True(pickup.incompatibleWeather);
            Assert.False(pickup.activeChains);
        }

        [Fact]
        public void TheForkliftRaisesItsForksAndTheirModelFollowsAndItsInchingPedalIsAPartOfIt()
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
            Assert.NotNull(dynamics.GetInteriorComponent<IInchingPedal>());
            Assert.NotNull(dynamics.GetInteriorComponent<IClutch>());

            // Spawned again: the forks are back at rest.
            fork.SetLiftInput(0f);
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(1);
            Engine.Run(10);
            Assert.Equal(0f, fork.Lift);
        }

        [Fact]
        public void TheWheelLoadersAnimatedBoomRisesOnlyWhileTheEngineRuns()
        {
            var dynamics = Spawn("WheelLoaderPractice", out _);
            var loader = dynamics.GetInteriorComponent<IWheelLoader>();
            Engine.Run(2);
            var start = loader.BoomLocalRotation;

            loader.SetBoomInput(1f);
            Engine.Run(30);
            Assert.Equal(0f, Quaternion.Angle(start, loader.BoomLocalRotation));

            StartEngine(dynamics);
            loader.SetBoomInput(1f);
            Engine.Run(30);
            Assert.True(Quaternion.Angle(start, loader.BoomLocalRotation) > 5f);
            var model = dynamics.GetComponentInParent<BaseUserVehicle>().Model3D.GetComponent<WheelLoaderDescriptor>();
            Assert.Equal(loader.BoomLocalRotation, model.boomAxis.localRotation);
            Assert.Equal(model.bucketCylinder.link.position, model.bucketCylinder.piston.position);
        }

        [Fact]
        public void TheBackhoeWorksTheAnimatedArmOfTheSeatItIsDrivenFromAndItsStabilizers()
        {
            var dynamics = Spawn("BackhoeLoaderPractice", out _);
            StartEngine(dynamics);
            var backhoe = dynamics.GetInteriorComponent<IBackhoeLoader>();
            var loader = dynamics.GetInteriorComponent<IWheelLoader>();
            var excavator = dynamics.GetInteriorComponent<IExcavator>();
            Engine.Run(2);
            var loaderStart = loader.BoomLocalRotation;
            var excavatorStart = excavator.BoomPosition;

            var stabilizers = dynamics.GetInteriorComponent<IStabilizers>();
            var stabilizerStart = stabilizers.LeftPosition;
            backhoe.SetSeatPosition(BackhoeLoader.SeatPositionType.back);
            loader.SetBoomInput(1f);
            excavator.SetBoomInput(1f);
            stabilizers.SetLeftInput(1f);
            Engine.Run(30);
            Assert.Equal(0f, Quaternion.Angle(loaderStart, loader.BoomLocalRotation));
            Assert.True(excavator.BoomPosition > excavatorStart + 0.1f);
            var model = dynamics.GetComponentInParent<BaseUserVehicle>().Model3D.GetComponent<BackhoeLoaderDescriptor>();
            Assert.Equal(excavator.BoomLocalRotation, model.ExcavatorBoomAxis.localRotation);
            Assert.NotEqual(stabilizerStart, stabilizers.LeftPosition);
            Assert.Equal(stabilizers.LeftPosition, model.LeftStabilizerAxis.position);

            backhoe.SetSeatPosition(BackhoeLoader.SeatPositionType.front);
            loader.SetBoomInput(1f);
            Engine.Run(30);
            Assert.True(Quaternion.Angle(loaderStart, loader.BoomLocalRotation) > 5f);
            Assert.Equal(loader.BoomLocalRotation, model.LoaderBoomAxis.localRotation);
        }

        [Fact]
        public void TheExcavatorKeepsThePowerModesFastIdleAndTurnsOnItsAnimatedTracksAtRabbitOrTurtleSpeed()
        {
            var dynamics = Spawn("ExcavatorPractice", out _);
            // Its controls blocked the ignition while they ran: the sticks were not locked.
            dynamics.GetInteriorComponent<IIgnitionController>().SetBlocked(false);
            StartEngine(dynamics);
            Engine.Run(60);
            var engine = dynamics.GetInteriorComponent<IEngine>();
            Assert.InRange(engine.Rpm(), 1700f, 1850f);
            dynamics.GetInteriorComponent<IHydraulicRPMControl>().SetMode(HydraulicRPMControl.Mode.ECO);
            Engine.Run(60);
            Assert.InRange(engine.Rpm(), 1500f, 1650f);

            var tracks = dynamics.GetInteriorComponent<ITracks>();
            var start = dynamics.VehicleBase.transform.position;
            tracks.SetLeftTrackInput(1);
            tracks.SetRightTrackInput(1);
            Engine.Run(120);
            var rabbit = Utils.SpeedInMeterPerSecond(dynamics.VehicleBase);
            Assert.True(rabbit > 0.3f);
            Assert.True(Vector3.Distance(start, dynamics.VehicleBase.transform.position) > 0.3f);
            var model = dynamics.GetComponentInParent<BaseUserVehicle>().Model3D;
            Assert.True(model.GetComponent<TracksDescriptor>().leftTrack.GetFloat("Speed") > 0f);

            dynamics.GetInteriorComponent<IRabbitTurtleControl>().SetMode(RabbitTurtleControl.Mode.Turtle);
            Engine.Run(120);
            Assert.InRange(Utils.SpeedInMeterPerSecond(dynamics.VehicleBase), rabbit * 0.4f, rabbit * 0.6f);

            var heading = dynamics.VehicleBase.transform.forward;
            tracks.SetRightTrackInput(0);
            Engine.Run(60);
            Assert.True(Vector3.Cross(heading, dynamics.VehicleBase.transform.forward).y > 0f);

            var arm = dynamics.GetInteriorComponent<IExcavatorLoader>();
            var boom = arm.BoomPosition;
            arm.SetBoomInput(1f);
            Engine.Run(30);
            Assert.True(arm.BoomPosition > boom);
            Assert.Equal(arm.BoomLocalRotation, model.GetComponent<ExcavatorLoaderDescriptor>().boomAxis.localRotation);
        }

        [Fact]
        public void TheDozerDrivesOnItsTracksWorksItsAnimatedBladeAndBurnsFuel()
        {
            var dynamics = Spawn("DozerPractice", out _);
            var ignition = dynamics.GetInteriorComponent<IIgnitionController>();
            ignition.SetKeyStatus(IgnitionState.Ignite);
            Engine.Run(30);
            Assert.False(dynamics.GetInteriorComponent<IEngine>().IsWorking());
            Engine.Run(90);
            ignition.SetKeyStatus(IgnitionState.Drive);
            Assert.True(dynamics.GetInteriorComponent<IEngine>().IsWorking());
            var tank = dynamics.GetInteriorComponent<IFuelTank>();

            var blade = (MachineryBlade)dynamics.GetInteriorComponent<IMachineryBlade>();
            var lift = blade.BoomPosition;
            blade.SetLiftInput(1f);
            var tracks = dynamics.GetInteriorComponent<ITracks>();
            tracks.SetLeftTrackInput(1);
            tracks.SetRightTrackInput(1);
            dynamics.VehicleBase.data.Set(Channel.Input, InputData.Throttle, 10000);
            Engine.Run(120);

            Assert.True(blade.BoomPosition > lift);
            var model = dynamics.GetComponentInParent<BaseUserVehicle>().Model3D.GetComponent<MachineryBladeDescriptor>();
            Assert.Equal(blade.LiftLocalRotation, model.liftAngle.localRotation);
            Assert.Equal(model.liftCylinder.link.position, model.liftCylinder.piston.position);
            Assert.True(Utils.SpeedInMeterPerSecond(dynamics.VehicleBase) > 0.5f);
            Assert.True(tank.AccumulatedConsumption > 0f);
        }

        [Fact]
        public void TheHaulerDrivesInDriveAndItsRaisedBodyLimitsItsSpeed()
        {
            var dynamics = Spawn("HaulTruckPractice", out _);
            // Its controls left the safety speed control on while they ran (its switch was not turned off).
            dynamics.GetInteriorComponent<ISafetySpeedLimiter>().IsSpeedControlEnabled = false;
            var gearbox = dynamics.GetInteriorComponent<IGearbox>();
            var brakes = dynamics.GetInteriorComponent<IRigidFrameHaulerBrakes>();
            StartEngine(dynamics);
            Assert.False(dynamics.GetInteriorComponent<IEngine>().IsWorking());
            dynamics.GetInteriorComponent<IIgnitionController>().SetKeyStatus(IgnitionState.Off);
            gearbox.SetAutomaticMode((int)Gearbox.AutomaticGear.N);
            brakes.ParkingBrake = true;
            Engine.Run(2);
            StartEngine(dynamics);
            Assert.True(dynamics.GetInteriorComponent<IEngine>().IsWorking());

            brakes.ParkingBrake = false;
            gearbox.SetAutomaticMode((int)Gearbox.AutomaticGear.D);
            dynamics.VehicleBase.data.Set(Channel.Input, InputData.Throttle, 10000);
            Engine.Run(120);
            var speed = Utils.SpeedInMeterPerSecond(dynamics.VehicleBase);
            Assert.True(speed > 1f);

            var dumper = dynamics.GetInteriorComponent<IDumper>();
            dumper.SetDumpInput(1f);
            Engine.Run(150);
            Assert.True(dumper.DumpPosition > 0.1f);
            speed = Utils.SpeedInMeterPerSecond(dynamics.VehicleBase);
            Engine.Run(30);
            Assert.True(Utils.SpeedInMeterPerSecond(dynamics.VehicleBase) < speed + 0.1f);
        }

        [Fact]
        public void TheSnowPloughLiftsAndTurnsItsBladesAndSpreadsSalt()
        {
            var dynamics = Spawn("SnowPlowPractice", out var player);
            var plough = dynamics.GetInteriorComponent<ISnowPlow>();
            var lift = plough.Lift;
            var turn = plough.LeftBlade.TurnPercentage;

            plough.SetLiftInput(-1f);
            plough.SetTurnInput(1f, 0f);
            plough.SaltSpreader.SetOn(true);
            plough.SaltSpreader.SetSaltSpreaderInput(1f);
            Engine.Run(60);

            Assert.True(plough.Lift < lift);
            Assert.NotEqual(turn, plough.LeftBlade.TurnPercentage);
            Assert.True(plough.SaltSpreader.SpreadAccumulated > 0f);
            var salt = player.Container.Resolve<IVehicleService>().MainVehicle.Model3D.GetComponentInChildren<ParticleSystem>();
            Assert.True(salt.isPlaying);
        }

        [Fact]
        public void TheSteamrollersDrumRidesOnTheVehicleOverItsFrontAxle()
        {
            var dynamics = Spawn("SteamrollerPractice", out _);
            Engine.Run(1);
            var drum = Object.FindObjectOfType<VehicleSteamroller>();
            Assert.True(drum.transform.IsChildOf(dynamics.VehicleBase.transform));
            var body = dynamics.VehicleBase.transform;
            float frontAxle = dynamics.VehicleBase.GetComponentsInChildren<VPWheelCollider>().Max(wheel => body.InverseTransformPoint(wheel.transform.position).z);
            Assert.Equal(frontAxle, body.InverseTransformPoint(drum.transform.position).z, 3);
        }

        [Fact]
        public void TheMotorbikeLeansIntoATurnStopsOnBothBrakesAndItsFallenRiderGetsUpOnARespawn()
        {
            var dynamics = Spawn("MotorcyclePractice", out var player);
            StartEngine(dynamics);
            MoveOffInFirstGear(dynamics, 0.6f);
            Assert.True(Utils.SpeedInMeterPerSecond(dynamics.VehicleBase) > 2f);

            var heading = dynamics.VehicleBase.transform.forward;
            dynamics.GetInteriorComponent<IMotorcycleLean>().LeanInput = 1f;
            Engine.Run(30);
            Assert.True(Vector3.Cross(heading, dynamics.VehicleBase.transform.forward).y > 0.05f);

            dynamics.GetInteriorComponent<IMotorcycleLean>().LeanInput = 0f;
            dynamics.VehicleBase.data.Set(Channel.Input, InputData.Throttle, 0);
            dynamics.GetInteriorComponent<IVehicleInput>().SetClutchPedal(1f);
            dynamics.GetInteriorComponent<IFrontBrakes>().SetInput(1f);
            dynamics.GetInteriorComponent<IRearBrakes>().SetInput(1f);
            Engine.Run(60);
            Assert.Equal(0f, Utils.SpeedInMeterPerSecond(dynamics.VehicleBase));

            var rider = dynamics.GetInteriorComponent<IFallOff>();
            rider.FallOff();
            Assert.True(rider.IsFallOff);
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(1);
            Assert.False(rider.IsFallOff);
        }

        [Fact]
        public void TheCarsLightsFollowTheirSwitchesTheBrakeAndTheReverseGearAndItsBlinkerBlinks()
        {
            var dynamics = Spawn("CarPractice", out var player);
            var controller = player.Container.Resolve<IVehicleLightsController>();
            var set = dynamics.VehicleBase.GetComponentInChildren<VehicleLightsDescriptor>();
            var body = player.Container.Resolve<IVehicleService>().MainVehicle.Model3D.GetComponent<VehicleMeshDescriptor>().mainSkinnedMesh;
            var block = new MaterialPropertyBlock();
            Assert.False(set.positionLights[0].enabled);

            Input.SetKey(KeyCode.L, true);
            Input.SetKey(KeyCode.Z, true);
            Engine.Run(2);
            Input.SetKey(KeyCode.L, false);
            Input.SetKey(KeyCode.Z, false);
            Engine.Run(2);
            Assert.True(controller.GetLightStatus(VehicleLightsController.LightID.SideLight));
            Assert.True(set.positionLights[0].enabled);
            body.GetPropertyBlock(block);
            Assert.Equal(1f, block.GetFloat("_Position"));
            Assert.InRange(Blinks(set.leftBlinkerLights[0]), 1, 4);
            Assert.False(set.rightBlinkerLights[0].enabled);

            dynamics.GetInteriorComponent<IBrakes>().SetBrakesInput(1f);
            dynamics.GetInteriorComponent<IVehicleInput>().SetClutchPedal(1f);
            dynamics.GetInteriorComponent<IGearbox>().SetManualGear(-1);
            Engine.Run(2);
            Assert.True(set.brakeLights[0].enabled);
            Assert.True(set.rearGearLights[0].enabled);
        }

        [Fact]
        public void TheBussLightSetLightsOnItsSwitchesAndItsHazardsBlinkBothBlinkers()
        {
            var dynamics = Spawn("BusPractice", out _);
            var set = dynamics.VehicleBase.GetComponentInChildren<VehicleLightsDescriptor>();
            Input.SetKey(KeyCode.Alpha7, true);
            Input.SetKey(KeyCode.V, true);
            Engine.Run(2);
            Input.SetKey(KeyCode.Alpha7, false);
            Input.SetKey(KeyCode.V, false);
            Assert.True(set.beamLights[0].enabled);
            Assert.InRange(Blinks(set.leftBlinkerLights[0]), 1, 4);
            Assert.InRange(Blinks(set.rightBlinkerLights[0]), 1, 4);
        }

        /// <summary>How many times the light goes on or off in 60 frames.</summary>
        private static int Blinks(Light light)
        {
            var blinks = 0;
            var shown = light.enabled;
            for (int frame = 0; frame < 60; frame++)
            {
                Engine.Run(1);
                blinks += light.enabled != shown ? 1 : 0;
                shown = light.enabled;
            }

            return blinks;
        }

        [Fact]
        public void TheSnowPloughsBeaconsTurnOnTheirContainersWhileTheirButtonIsHeld()
        {
            var dynamics = Spawn("SnowPlowPractice", out var player);
            var model = player.Container.Resolve<IVehicleService>().MainVehicle.Model3D;
            var beacons = dynamics.VehicleBase.GetComponentInChildren<VehicleLightsDescriptor>().rotatingLights;
            Assert.Equal(model.GetComponent<SelectionRotatingLightContainerDescriptor>().selectionRotatingLightContainers[1], beacons[1].transform.parent);
            var onGui = Rewired.ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<Rewired.CustomController>("OnGUI");

            onGui.SetButtonValue("RotaryLights", true);
            Engine.Run(2);
            Assert.True(model.GetComponent<Animator>().GetBool("Rotate"));
            Assert.True(beacons.All(beacon => beacon.enabled));

            onGui.SetButtonValue("RotaryLights", false);
            Engine.Run(2);
            Assert.False(model.GetComponent<Animator>().GetBool("Rotate"));
            Assert.False(beacons[0].enabled);
        }

        [Fact]
        public void TheCarsMovesAndBreakdownsReachTheMotionPlatformAndTheForceFeedback()
        {
            var dynamics = Spawn("CarPractice", out var player);
            Assert.True(MotionPlatform.Started);
            StartEngine(dynamics);
            MoveOffInFirstGear(dynamics, 1f);
            Assert.True(MotionPlatform.Acceleration.z > 0f);
            Assert.True(MotionPlatform.Rumble > 0f);

            var car = player.Container.Resolve<IVehicleService>().MainVehicle;
            car.BreakdownController.Toogle(VehicleDynamics.Breakdown.Id.SteeringBroken);
            Assert.True(ForceFeedback.SteeringLocked);
            car.BreakdownController.RepairAll();
            Assert.False(ForceFeedback.SteeringLocked);

            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(1);
            Assert.Equal(0f, MotionPlatform.Rumble);
        }

        [Fact]
        public void TheDebuggersUserVehicleWindowShowsWhereTheVehicleIsAndRespawnsItAtThePositionTyped()
        {
            var dynamics = Spawn("CarPractice", out var player);
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            var onGui = Rewired.ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<Rewired.CustomController>("OnGUI");
            onGui.SetButtonValue("ProfilingWindow", true);
            Engine.Run(2);
            onGui.SetButtonValue("ProfilingWindow", false);
            UnityEngine.StandIn.IMGUIPass.Click("Services");
            Engine.Run(1);
            UnityEngine.StandIn.IMGUIPass.Click("UserVehicle");
            Engine.Run(2);
            Assert.Contains("User Position", UnityEngine.StandIn.IMGUIPass.Drawn);
            Assert.Contains("X: " + dynamics.VehicleBase.transform.position.x, UnityEngine.StandIn.IMGUIPass.Drawn);

            UnityEngine.StandIn.IMGUIPass.Type(0, "20");
            UnityEngine.StandIn.IMGUIPass.Type(2, "-40");
            UnityEngine.StandIn.IMGUIPass.Click("Respawn");
            Engine.Run(2);
            Assert.True(Vector3.Distance(new Vector3(20f, 0f, -40f), dynamics.VehicleBase.transform.position) < 5f);
        }

        private static Vehicle Spawn(string exercise, out Host.Player player)
        {
            player = BehindTheChecks.LoadExercise(exercise);
            SwitchOffTheControls(player.Container.Resolve<IVehicleService>().MainVehicle);
            return (Vehicle)player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;
        }

        /// <summary>These tests drive the vehicle's components themselves: the trainee's controls (the input hosts,
        /// which set the pedals, the steering and the key each step) are switched off.</summary>
        private static void SwitchOffTheControls(IUserVehicle vehicle)
        {
            foreach (var controls in vehicle.Transform.root.GetComponentsInChildren<VehicleDynamics.Input.BaseInput>())
            {
                controls.enabled = false;
            }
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
        public void ARespawnPutsTheSceneriesMovablePropsBack()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var pallet = Object.FindObjectOfType<StatefulGODescriptor>();
            var start = pallet.transform.position;
            pallet.GetComponent<Rigidbody>().velocity = Vector3.forward * 2f;
            Engine.Run(30);
            Assert.True(Vector3.Distance(start, pallet.transform.position) > 0.5f);

            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(1);

            Assert.Equal(start, pallet.transform.position);
        }

        [Fact]
        public void TheVehicleNoticesItIsUnderARoofWhereTheFogClears()
        {
            var player = BehindTheChecks.LoadExercise("CarPractice");
            bool? underRoof = null;
            player.Container.Resolve<VehicleEnterInZone>().Listen(inside => underRoof = inside);
            var weather = EnviroSky.instance.Weather.currentActiveWeatherPreset;
            float fog = weather.fogDensity;
            Assert.True(fog > 0f);

            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(3);
            Engine.Run(80);
            Assert.True(underRoof);
            Assert.Equal(0f, weather.fogDensity);

            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(1);
            Engine.Run(80);
            Assert.False(underRoof);
            Assert.Equal(fog, weather.fogDensity);
        }

        [Fact]
        public void TheCarKnocksDownACourseConeThatARespawnPutsBack()
        {
            var dynamics = Spawn("CarPractice", out var player);
            var cone = Object.FindObjectOfType<ConeInteraction>();
            var place = cone.transform.position;
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            StartEngine(dynamics);
            MoveOffInFirstGear(dynamics, 0.6f);
            Engine.Run(90);

            Assert.Equal(ConeInteraction.ConeStatus.KNOCKED, cone.knockedDown);
            Assert.NotEqual(place, cone.transform.position);

            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(1);
            Assert.Equal(ConeInteraction.ConeStatus.NORMAL, cone.knockedDown);
            Assert.Equal(place, cone.transform.position);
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
