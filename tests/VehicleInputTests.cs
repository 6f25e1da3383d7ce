using System;
using System.IO;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Xunit;
using Engine = UnityEngine.StandIn.Engine;
using static Program.Tests.Keys;

namespace Program.Tests
{
    /// <summary>
    /// The trainee's keys drive each kind of vehicle through the input modules on its prefab: the keys of
    /// UnityEngine.Input (as the start sets them from its standard input) reach the Rewired actions, the filters and
    /// the vehicle's input hosts.
    /// </summary>
    public class VehicleInputTests : IDisposable
    {
        private Vehicle vehicle;

        public void Dispose()
        {
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                Input.SetKey(key, false);
            }
        }

        [Fact]
        public void KeyLinesStartTheCarDriveItOffInFirstGearSteerItItsBrakeStopsItAndEscapeEndsTheExercise()
        {
            var player = Load("CarPractice");
            var engine = vehicle.GetInteriorComponent<IEngine>();
            var gearbox = vehicle.GetInteriorComponent<IGearbox>();
            var heading = vehicle.VehicleBase.transform.forward;
            using (new Host.KeyboardLines(new StringReader(
                "press K\nwait 2\nrelease K\npress Return\nwait 3\nrelease Return\npress LeftShift\npress Alpha1\nwait 2\nrelease Alpha1\n" +
                "press W\nwait 2\nrelease LeftShift\nwait 40\npress D\nwait 20\nrelease D\nrelease W\npress LeftShift\npress S\nwait 90\n" +
                "press Escape\nwait 2\nrelease Escape\n")))
            {
                Assert.True(Engine.RunUntil(engine.IsWorking, 10));
                Assert.True(Engine.RunUntil(() => gearbox.Gear() == 1, 10));
                Assert.True(Engine.RunUntil(() => Speed() > 5f, 60));
                Assert.True(Engine.RunUntil(() => Input.GetKey(KeyCode.D), 45));
                Assert.True(Engine.RunUntil(() => Vector3.Cross(heading, vehicle.VehicleBase.transform.forward).y > 0.1f, 20));
                Assert.True(Engine.RunUntil(() => Speed() == 0f, 90));
                Assert.True(engine.IsWorking());
                Assert.Equal(IgnitionState.Drive, vehicle.GetInteriorComponent<IIgnitionController>().KeyStatus);
                Assert.Equal(1, gearbox.Gear());

                BehindTheChecks.RunTo(player, Host.SimulatorFsm.Results);
            }
        }

        [Fact]
        public void TheSwitchesLatchTheAidsTurnOffTheTransferEngagesAndAKeyNoMapHoldsChangesNothing()
        {
            // The trainee chose the exercise's options with ABS and ASR (the parameters screen leaves them so).
            var player = BehindTheChecks.LoadExerciseWith("PickupPractice", ("ABS", "ACTIVATE"), ("ASR", "ACTIVATE"));
            vehicle = (Vehicle)player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;
            var aids = vehicle.GetInteriorComponent<IAids>();
            var transfer = vehicle.GetInteriorComponent<ITransfer>();
            Assert.True(aids.IsAbsActive && aids.IsAsrActive);
            Assert.Equal(TransferState.TwoH, transfer.TransferPosition);

            Tap(KeyCode.U);
            Assert.False(aids.IsAbsActive);
            Assert.True(aids.IsAsrActive);
            Tap(KeyCode.Y);
            Tap(KeyCode.PageUp);
            Assert.True(aids.IsDifferentialLockActive && transfer.DifferentialBlock);
            Assert.Equal(TransferState.FourH, transfer.TransferPosition);

            var inputs = Enumerable.Range(0, InputData.Count).Select(id => vehicle.VehicleBase.data.Get(Channel.Input, id)).ToArray();
            Input.SetKey(KeyCode.RightWindows, true);
            Engine.Run(3);
            Assert.Equal(inputs, Enumerable.Range(0, InputData.Count).Select(id => vehicle.VehicleBase.data.Get(Channel.Input, id)));
            Assert.False(aids.IsAbsActive);
            Assert.Equal(TransferState.FourH, transfer.TransferPosition);
            Assert.False(vehicle.GetInteriorComponent<IEngine>().IsWorking());

            Tap(KeyCode.U);
            Assert.True(aids.IsAbsActive);

            // The chains are refused in the exercise's sunny weather.
            Tap(KeyCode.F11);
            Assert.False(((TellaDor.Vehicles.UserVehiclePickup)player.Container.Resolve<IVehicleService>().MainVehicle).activeChains);
        }

        [Fact]
        public void ThePickupsChainsGoOnAndGripInASnowyExercise()
        {
            var player = BehindTheChecks.LoadExerciseWith("PickupPractice", ("WEATHER_TYPE", "SNOW"));
            vehicle = (Vehicle)player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;
            var tires = ((VPVehicleController)vehicle.VehicleBase).tireFriction.settings;
            var grip = tires.peak.y;

            Tap(KeyCode.F11);

            Assert.True(((TellaDor.Vehicles.UserVehiclePickup)player.Container.Resolve<IVehicleService>().MainVehicle).activeChains);
            Assert.True(tires.peak.y > grip);
        }

        [Fact]
        public void TheBusGoesIntoDriveOnItsSelectorAndItsDoorButtonsOpenTheDoorsAndTheRamp()
        {
            var player = Load("BusPractice");
            var gearbox = vehicle.GetInteriorComponent<IGearbox>();
            var doors = vehicle.GetInteriorComponent<IDoorCollection>();
            var ramp = (RampControl)vehicle.GetInteriorComponent<IRampControl>();
            TurnTheKey();
            Tap(KeyCode.G);
            Assert.Equal(GearboxAutomaticGear.D, gearbox.GetAutomaticMode());
            // Driving, the doors stay shut and the ramp in.
            Input.SetKey(KeyCode.W, true);
            Hold(KeyCode.RightAlt, 125);
            Assert.True(Speed() > 2f);
            Assert.False(doors.IsSecondaryDoorsOpen() || ramp.IsMoving);
            Input.SetKey(KeyCode.W, false);
            Hold(KeyCode.S, 90);
            Tap(KeyCode.P);
            Assert.Equal(GearboxAutomaticGear.P, gearbox.GetAutomaticMode());

            Tap(KeyCode.LeftAlt);
            Assert.True(doors.IsMainDoorOpen());
            Hold(KeyCode.RightAlt, 125);
            Assert.True(doors.IsSecondaryDoorsOpen());
            Assert.True(ramp.IsExtending);

            // While it is out the brakes hold the bus in D; the door's button again brings it in.
            Tap(KeyCode.G);
            Hold(KeyCode.W, 60);
            Assert.Equal(0f, Speed());
            Tap(KeyCode.RightAlt);
            Assert.True(ramp.IsRetracting);
        }

        [Fact]
        public void TheTrucksRetarderLeverSlowsItMoreThanCoasting()
        {
            Load("FreePractice");
            Assert.True(vehicle.GetInteriorComponent<IRetarder>().HasSettings);
            TurnTheKey();
            Input.SetKey(KeyCode.LeftShift, true);
            Tap(KeyCode.Alpha2);
            Input.SetKey(KeyCode.W, true);
            Engine.Run(2);
            Input.SetKey(KeyCode.LeftShift, false);
            Assert.True(Engine.RunUntil(() => Speed() > 3f, 300));
            Input.SetKey(KeyCode.W, false);
            Input.SetKey(KeyCode.LeftShift, true);
            float Slowing()
            {
                var speed = Speed();
                Engine.Run(30);
                return speed - Speed();
            }

            var coasting = Slowing();
            var onGui = Rewired.ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<Rewired.CustomController>("OnGUI");
            onGui.SetButtonValue("Retarder3", true);
            Engine.Run(1);
            onGui.SetButtonValue("Retarder3", false);
            Assert.True(Slowing() > 2f * coasting);
        }

        [Fact]
        public void TheTrucksPreselectorKeysPreselectTheNextRangeUpAndDownWhichTheClutchEngages()
        {
            Load("FreePractice");
            var gearbox = vehicle.GetInteriorComponent<IGearbox>();
            Input.SetKey(KeyCode.LeftShift, true);
            Tap(KeyCode.Alpha2);
            Engine.Run(12);
            Input.SetKey(KeyCode.LeftShift, false);
            Tap(KeyCode.DoubleQuote);
            Hold(KeyCode.LeftShift, 14);
            Assert.Equal(3, gearbox.Gear());
            Tap(KeyCode.Colon);
            Hold(KeyCode.LeftShift, 14);
            Assert.Equal(2, gearbox.Gear());
        }

        [Fact]
        public void ABreakdownKeyTogglesItsBreakdownTheRepairKeyRepairsThemAllAndTheTrailerBrakesWithThePedal()
        {
            var player = Load("FreePractice");
            var breakdowns = (BaseBreakdownController)player.Container.Resolve<IVehicleService>().MainVehicle.BreakdownController;
            Tap(KeyCode.F7);
            Tap(KeyCode.F2);
            Assert.True(breakdowns.IsBrokenDown(Id.EngineFailure) && breakdowns.IsBrokenDown(Id.Puncture));
            Tap(KeyCode.F7);
            Assert.False(breakdowns.IsBrokenDown(Id.EngineFailure));
            Tap(KeyCode.F12);
            Assert.False(breakdowns.IsBrokenDown(Id.Puncture));

            var trailer = ((Vehicle)player.Container.Resolve<IVehicleService>().Trailers.Single().Dynamics).VehicleBase;
            Input.SetKey(KeyCode.S, true);
            Engine.Run(3);
            Assert.Equal(10000, trailer.data.Get(Channel.Input, InputData.Brake));
        }

        [Fact]
        public void TheMotorbikesKillSwitchAndKickstandBlockItsKeyItLeansIntoATurnItsBrakesStopItAndItsRiderFallsOffAndGetsUp()
        {
            Load("MotorcyclePractice");
            var ignition = vehicle.GetInteriorComponent<IIgnitionController>();
            var engine = vehicle.GetInteriorComponent<IEngine>();
            Input.SetKey(KeyCode.T, true);
            TurnTheKey();
            Assert.True(ignition.IsBlocked, "gear " + vehicle.GetInteriorComponent<IGearbox>().Gear() + " " + ignition.Status + " " + Speed());
            Assert.False(engine.IsWorking());
            Input.SetKey(KeyCode.T, false);
            Hold(KeyCode.Return, 3);
            Input.SetKey(KeyCode.LeftShift, true);
            Tap(KeyCode.E);
            Assert.True(engine.IsWorking());
            Assert.Equal(1, vehicle.GetInteriorComponent<IGearbox>().Gear());

            Input.SetKey(KeyCode.W, true);
            Input.SetKey(KeyCode.LeftShift, false);
            Engine.Run(40);
            var heading = vehicle.VehicleBase.transform.forward;
            Input.SetKey(KeyCode.D, true);
            Engine.Run(20);
            Assert.True(Vector3.Cross(heading, vehicle.VehicleBase.transform.forward).y > 0.05f);
            Assert.NotEqual(0f, UnityEngine.Object.FindObjectOfType<MotorbikeDriverCameraPivotBehaviour>().transform.localRotation.z);

            Input.SetKey(KeyCode.W, false);
            Input.SetKey(KeyCode.D, false);
            Input.SetKey(KeyCode.LeftShift, true);
            Input.SetKey(KeyCode.S, true);
            Input.SetKey(KeyCode.LeftControl, true);
            Engine.Run(60);
            Assert.Equal(0f, Speed());
            Input.SetKey(KeyCode.J, true);
            Engine.Run(4);
            Assert.True(vehicle.GetInteriorComponent<IKickstand>().IsMounted && ignition.IsBlocked);
            Tap(KeyCode.Minus);
            Assert.True(vehicle.GetInteriorComponent<IFallOff>().IsFallOff);
            Tap(KeyCode.Minus);
            Assert.False(vehicle.GetInteriorComponent<IFallOff>().IsFallOff);
        }

        [Fact]
        public void TheForkliftsLeversLiftAndTiltItsForksAndItsInchingPedalWorksItsClutch()
        {
            Load("ForkliftPractice");
            var fork = vehicle.GetInteriorComponent<IFork>();
            TurnTheKey();
            var lift = fork.Lift;
            var tilt = fork.Tilt;
            Input.SetKey(KeyCode.PageUp, true);
            Input.SetKey(KeyCode.Home, true);
            Input.SetKey(KeyCode.LeftShift, true);
            Engine.Run(30);

            Assert.True(fork.Lift > lift);
            Assert.True(fork.Tilt > tilt);
            Assert.Equal(1f, vehicle.GetInteriorComponent<IInchingPedal>().InchingPedalValue);
            Assert.Equal(0f, vehicle.GetInteriorComponent<IClutch>().NormalizedClutch);
        }

        [Fact]
        public void TheReachStackerIsChosenItsLeversLiftAndTiltItsSpreaderWhoseModelsForksFollowItAndItDrivesInDrive()
        {
            var player = Load("ReachStackerPractice");
            var spreader = vehicle.GetInteriorComponent<ISpreader>().GetSpreader();
            var forks = player.Container.Resolve<IVehicleService>().MainVehicle.Model3D.GetComponent<ForkliftDescriptor>().Fork;
            var height = spreader.localPosition.y;
            var offset = spreader.InverseTransformPoint(forks.position);
            TurnTheKey();
            Input.SetKey(KeyCode.PageUp, true);
            Input.SetKey(KeyCode.Home, true);
            Engine.Run(30);
            Input.SetKey(KeyCode.PageUp, false);
            Input.SetKey(KeyCode.Home, false);
            Assert.True(spreader.localPosition.y > height + 0.1f);
            Assert.True(spreader.localEulerAngles.x > 1f);
            Assert.True(Vector3.Distance(spreader.TransformPoint(offset), forks.position) < 0.001f);

            Tap(KeyCode.G);
            Hold(KeyCode.W, 60);
            Assert.True(Speed() > 1f);
        }

        [Fact]
        public void TheExcavatorStartsOnlyWithItsSticksBlockedThenItsKeysWorkItsArmTracksAndSpeedMode()
        {
            Load("ExcavatorPractice");
            var engine = vehicle.GetInteriorComponent<IEngine>();
            var arm = vehicle.GetInteriorComponent<IExcavatorLoader>();
            TurnTheKey();
            Assert.False(engine.IsWorking());
            Tap(KeyCode.K);
            Tap(KeyCode.KeypadPeriod);
            TurnTheKey();
            Assert.True(engine.IsWorking());

            Tap(KeyCode.KeypadPeriod);
            Tap(KeyCode.Keypad5);
            Assert.Equal(RabbitTurtleControl.Mode.Turtle, vehicle.GetInteriorComponent<IRabbitTurtleControl>().CurrentMode);
            var boom = arm.BoomPosition;
            var start = vehicle.VehicleBase.transform.position;
            Input.SetKey(KeyCode.Keypad8, true);
            Input.SetKey(KeyCode.W, true);
            Engine.Run(70);
            Assert.True(arm.BoomPosition > boom);
            Assert.True(Vector3.Dot(vehicle.VehicleBase.transform.position - start, vehicle.VehicleBase.transform.forward) > 0.05f);
        }

        [Fact]
        public void TheDozersKeyTracksAndBladeLeversDriveIt()
        {
            Load("DozerPractice");
            Tap(KeyCode.K);
            Hold(KeyCode.Return, 120);
            Assert.True(vehicle.GetInteriorComponent<IEngine>().IsWorking());
            var blade = vehicle.GetInteriorComponent<IMachineryBlade>();
            var lift = blade.BoomPosition;
            Input.SetKey(KeyCode.W, true);
            Input.SetKey(KeyCode.PageUp, true);
            Engine.Run(60);

            Assert.True(blade.BoomPosition > lift);
            Assert.True(Speed() > 0.5f);
        }

        [Fact]
        public void TheBackhoeWorksItsLoaderFromTheFrontSeatAndItsArmFromTheBackSeat()
        {
            Load("BackhoeLoaderPractice");
            var loader = vehicle.GetInteriorComponent<IWheelLoader>();
            var excavator = vehicle.GetInteriorComponent<IExcavator>();
            TurnTheKey();
            var loaderBoom = loader.BoomLocalRotation;
            var excavatorBoom = excavator.BoomPosition;
            Hold(KeyCode.Keypad8, 30);
            Assert.True(Quaternion.Angle(loaderBoom, loader.BoomLocalRotation) > 1f);
            Assert.Equal(excavatorBoom, excavator.BoomPosition);

            Input.SetKey(KeyCode.Backspace, true);
            Engine.Run(1);
            loaderBoom = loader.BoomLocalRotation;
            Hold(KeyCode.Keypad8, 30);
            Assert.Equal(BackhoeLoader.SeatPositionType.back, vehicle.GetInteriorComponent<IBackhoeLoader>().SeatPosition);
            Assert.True(excavator.BoomPosition > excavatorBoom);
            Assert.Equal(0f, Quaternion.Angle(loaderBoom, loader.BoomLocalRotation));

            var stabilizers = vehicle.GetInteriorComponent<IStabilizers>();
            var left = stabilizers.LeftPosition;
            Hold(KeyCode.Semicolon, 20);
            Assert.NotEqual(left, stabilizers.LeftPosition);
        }

        [Fact]
        public void TheHaulerStartsInNeutralWithItsParkingBrakeOnAndRaisesItsBodyOnItsKey()
        {
            Load("HaulTruckPractice");
            var engine = vehicle.GetInteriorComponent<IEngine>();
            TurnTheKey();
            Assert.False(engine.IsWorking());
            Tap(KeyCode.K);
            Tap(KeyCode.N);
            Tap(KeyCode.Space);
            TurnTheKey();
            Assert.True(engine.IsWorking());
            Assert.True(vehicle.GetInteriorComponent<IRigidFrameHaulerBrakes>().ParkingBrake);

            Hold(KeyCode.KeypadPlus, 60);
            Assert.True(vehicle.GetInteriorComponent<IDumper>().DumpPosition > 0.05f);
        }

        [Fact]
        public void TheHaulersSafetyLimiterHoldsItTo5KmhUntilItsBodyFloatsAndItsCruiseModeHoldsTheSpeedSet()
        {
            Load("QuarryHaulTruckPractice");
            Tap(KeyCode.N);
            Tap(KeyCode.Space);
            TurnTheKey();
            Tap(KeyCode.Space);
            Tap(KeyCode.G);
            Input.SetKey(KeyCode.W, true);
            Engine.Run(90);
            Assert.InRange(Speed() * 3.6f, 4f, 5.5f);
            Tap(KeyCode.J);
            Engine.Run(60);
            Assert.True(Speed() * 3.6f > 8f);

            Input.SetKey(KeyCode.W, false);
            Tap(KeyCode.F9);
            Tap(KeyCode.Comma);
            var speed = Speed();
            Engine.Run(120);
            Assert.InRange(Speed(), speed - 0.1f, speed);
        }

        [Fact]
        public void TheBussSpeedLimiterSetOnItsLeverKeysHoldsItsSpeedAndWarnsWhileTheThrottleIsFloored()
        {
            // The exercise that the LMS scheduled for the trainee has the limiter: preselected (F9) and set (Period) at a
            // standstill, at its least, 30 km/h (the press that sets it steps it no further).
            var player = BehindTheChecks.Boot();
            BehindTheChecks.EnterCpf(player, "44444444444");
            BehindTheChecks.RunTo(player, Host.SimulatorFsm.ExerciseConfirmation);
            player.SimulatorFsm.SendEvent(Host.SimulatorFsm.Accept);
            Assert.True(Engine.RunUntil(() => player.Ready, 1800));
            vehicle = (Vehicle)player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;
            TurnTheKey();
            Tap(KeyCode.F9);
            Tap(KeyCode.Period);
            Assert.Equal(30f, vehicle.GetInteriorComponent<ISpeedControlDevice>().SpeedLimit);
            Tap(KeyCode.G);
            Input.SetKey(KeyCode.W, true);
            Assert.True(Engine.RunUntil(() => Speed() * 3.6f > 30f, 300));
            Engine.Run(60);
            Assert.InRange(Speed() * 3.6f, 29f, 32f);
            var warning = UnityEngine.Object.FindObjectOfType<TellaDor.Services.Audio.Managers.SpeedLimitAudioManager>().gameObject;
            Assert.Contains(TellaDor.Services.Audio.AudioConstants.Event.Speedlimitwarning.Id, AudioTests.Playing(warning));

            // The lever lifted (F10) switches it off.
            Tap(KeyCode.F10);
            Assert.True(Engine.RunUntil(() => Speed() * 3.6f > 34f, 90));
        }

        [Fact]
        public void ThePickupsCruiseControlHoldsItsSpeedWithThePedalReleasedGivesWayToTheBrakeAndResumesIt()
        {
            // The exercise with the cruise control (in automatic): preselected (F9, which leaves the transfer in 2H) and set
            // (Period) at some 40 km/h.
            var player = BehindTheChecks.LoadExerciseWith("PickupPractice", ("CRUISE_SPEED", "ACTIVATE"), ("TRANSMISSION_TYPE", "AUTOMATIC"));
            vehicle = (Vehicle)player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;
            var cruise = vehicle.GetInteriorComponent<ISpeedControlDevice>();
            TurnTheKey();
            Tap(KeyCode.G);
            Hold(KeyCode.W, 120);
            Tap(KeyCode.F9);
            Assert.Equal(TransferState.TwoH, vehicle.GetInteriorComponent<ITransfer>().TransferPosition);
            Tap(KeyCode.Period);
            var speed = cruise.CruiseSpeed;
            Engine.Run(180);
            Assert.InRange(Speed() * 3.6f, speed - 0.5f, speed + 0.5f);

            // The brake switches it off to preselected; the lever back (Comma) resumes the speed memorized.
            Hold(KeyCode.S, 20);
            Assert.False(cruise.IsActive);
            Tap(KeyCode.Comma);
            Assert.True(cruise.IsActive);
            Assert.Equal(speed, cruise.CruiseSpeed);
        }

        [Fact]
        public void TheSnowPloughsKeysLowerAndTurnItsBladesAndSwitchItsSaltSpreaderOn()
        {
            Load("SnowPlowPractice");
            var plough = vehicle.GetInteriorComponent<ISnowPlow>();
            var lift = plough.Lift;
            var turn = plough.LeftBlade.TurnPercentage;
            Input.SetKey(KeyCode.PageDown, true);
            Input.SetKey(KeyCode.Home, true);
            Tap(KeyCode.Slash);

            Assert.True(plough.Lift < lift);
            Assert.NotEqual(turn, plough.LeftBlade.TurnPercentage);
            Assert.True(plough.SaltSpreader.IsOn);
        }

        [Fact]
        public void TheSnowPloughRemovesTheSnowLyingWhereItDrivesCountsItAndGoingTooFastInItIsAPraxisError()
        {
            // The exercise's 15 cm of snow; started, the blades floating on the road, driven off in first gear.
            var player = BehindTheChecks.LoadExerciseWith("SnowPlowPractice", ("SNOW_THICKNESS", "0.15"));
            vehicle = (Vehicle)player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;
            var plough = vehicle.GetInteriorComponent<ISnowPlow>();
            var bus = player.Container.Resolve<IDataBusService>();
            var history = player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().infractionHistoryLog;
            TurnTheKey();
            Tap(KeyCode.Backslash);
            Input.SetKey(KeyCode.LeftShift, true);
            Tap(KeyCode.Alpha1);
            Input.SetKey(KeyCode.W, true);
            Engine.Run(2);
            Input.SetKey(KeyCode.LeftShift, false);
            Engine.Run(60);
            Assert.Equal(0.15f, plough.LeftBlade.AffectedHeight, 3);
            Assert.True(bus.Read<float>(DataBusKey.SnowVolume) > 0f);
            Assert.True(bus.Read<float>(DataBusKey.SnowVolumeAccumulated) > 0f);

            // The instructor's 40 cm (its panel's toggle, a PI event): the blades take more of it.
            var removing = bus.Read<float>(DataBusKey.SnowVolume);
            player.Container.Resolve<INetworkMessageService>().ServerSendMessageToAll(NetMessageType.PI_EVENT, new PIEventNetMessage(RewiredActions.Environment_ThicknessSnow40));
            Engine.Run(3);
            Assert.Equal(0.40f, plough.LeftBlade.AffectedHeight, 3);
            Assert.True(bus.Read<float>(DataBusKey.SnowVolume) > 2f * removing);
            Assert.DoesNotContain(history, log => log.InfractionErrorId == "019");

            // In second gear, over 25 km/h with the blades in the snow: once.
            Input.SetKey(KeyCode.LeftShift, true);
            Tap(KeyCode.Alpha2);
            Input.SetKey(KeyCode.LeftShift, false);
            Assert.True(Engine.RunUntil(() => history.Any(log => log.InfractionErrorId == "019"), 300));
            Assert.True(Speed() * 3.6f > 25f);
            Engine.Run(30);
            Assert.Single(history, log => log.InfractionErrorId == "019");
        }

        [Fact]
        public void TheCarsCockpitShowsThePieceOfTheProductsVariant()
        {
            var player = Load("CarPractice");
            var pieces = player.Container.Resolve<IVehicleService>().MainVehicle.Model3D.GetComponentsInChildren<InterchangeablePiece>(true);

            Assert.Equal(new[] { "SteeringWheel" }, pieces.Where(piece => piece.gameObject.activeSelf).Select(piece => piece.name));
            Assert.Equal(2, pieces.Length);
        }

        [Fact]
        public void TheTestScenesVppRigsFollowTheirKeyboardTestControlsAndStopWhenTheKeysAreReleased()
        {
            BehindTheChecks.LoadExercise("ExcavatorRigsTest", TellaDor.SimulatorModes.Mode.TestScene);
            var excavator = GameObject.Find("VPPExcavator").GetComponent<ExcavatorControl>();
            var stabilizers = excavator.GetComponent<StabilizersControl>();
            var loader = GameObject.Find("VPPExcavatorLoader").GetComponent<ExcavatorLoaderControl>();

            // Swing left, boom up, stick and bucket down, the left stabilizer down; then with Ctrl the other way round.
            var keys = new[] { KeyCode.Comma, KeyCode.PageDown, KeyCode.Home, KeyCode.Insert, KeyCode.Keypad2 };
            Array.ForEach(keys, key => Input.SetKey(key, true));
            Engine.Run(30);
            Assert.Equal(new[] { 0f, -1f, 1f, -1f, -1f }, new[] { excavator.sideshiftInput, excavator.swingInput, excavator.boomInput, excavator.stickInput, excavator.bucketInput });
            Assert.Equal(new[] { -1f, 1f, -1f, -1f, 0f }, new[] { loader.swingInput, loader.boomInput, loader.armInput, loader.rearBucketInput, loader.frontBucketInput });
            Assert.Equal(new[] { 1f, 0f }, new[] { stabilizers.leftInput, stabilizers.rightInput });
            Assert.True(excavator.swingPosition < 0f && excavator.boomPosition > 0.5f && excavator.stickPosition < 0.5f && stabilizers.leftPosition > 0f);
            Array.ForEach(keys, key => Input.SetKey(key, false));
            keys = new[] { KeyCode.LeftControl, KeyCode.Period, KeyCode.Delete, KeyCode.Keypad3 };
            Array.ForEach(keys, key => Input.SetKey(key, true));
            Engine.Run(30);
            Assert.Equal(new[] { 1f, 0f, 0f, 0f, 1f }, new[] { excavator.sideshiftInput, excavator.swingInput, excavator.boomInput, excavator.stickInput, excavator.bucketInput });
            Assert.Equal(new[] { 1f, 0f, 0f, 0f, 1f }, new[] { loader.swingInput, loader.boomInput, loader.armInput, loader.rearBucketInput, loader.frontBucketInput });
            Assert.Equal(new[] { 0f, 1f }, new[] { stabilizers.leftInput, stabilizers.rightInput });
            Array.ForEach(keys, key => Input.SetKey(key, false));
            Engine.Run(2);

            // Released, nothing moves; the joints hold the poses of the controls' positions.
            var positions = new[] { excavator.sideshiftPosition, excavator.swingPosition, excavator.boomPosition, excavator.stickPosition, excavator.bucketPosition,
                loader.swingPosition, loader.boomPosition, loader.armPosition, loader.rearBucketPosition, loader.frontBucketPosition, stabilizers.leftPosition, stabilizers.rightPosition };
            Engine.Run(10);
            Assert.Equal(positions, new[] { excavator.sideshiftPosition, excavator.swingPosition, excavator.boomPosition, excavator.stickPosition, excavator.bucketPosition,
                loader.swingPosition, loader.boomPosition, loader.armPosition, loader.rearBucketPosition, loader.frontBucketPosition, stabilizers.leftPosition, stabilizers.rightPosition });
            Assert.True(excavator.sideshiftPosition > 0.5f && loader.rearBucketPosition < 0.5f && loader.frontBucketPosition > 0f && stabilizers.rightPosition > 0f);
            Assert.Equal(Mathf.Lerp(-0.5f, 0.5f, excavator.sideshiftPosition), excavator.sideshiftJoint.transform.localPosition.x, 4);
            Assert.Equal(0.5f + Mathf.Lerp(0f, 0.5f, stabilizers.leftPosition), stabilizers.leftStabilizer.joint.transform.localPosition.y, 4);
            Pose(excavator.swingJoint, Vector3.up, 360f * excavator.swingPosition);
            Pose(excavator.boomJoint, Vector3.right, 100f * excavator.boomPosition);
            Pose(excavator.stickJoint, Vector3.right, 100f * excavator.stickPosition);
            Pose(excavator.bucketJoint, Vector3.right, 150f * excavator.bucketPosition);
            Pose(loader.swingJoint, Vector3.up, 360f * loader.swingPosition);
            Pose(loader.boomJoint, Vector3.right, 100f * loader.boomPosition);
            Pose(loader.armJoint, Vector3.right, 100f * loader.armPosition);
            Pose(loader.rearBucketJoint, Vector3.right, 150f * loader.rearBucketPosition);
            Pose(loader.frontBucketJoint, Vector3.right, 60f * loader.frontBucketPosition);
        }

        private static void Pose(VPVehicleJoint joint, Vector3 axis, float angle)
        {
            Assert.True(Quaternion.Angle(Quaternion.AngleAxis(angle, axis), joint.transform.localRotation) < 0.01f, joint.name + " is not at " + angle);
        }

        private Host.Player Load(string exercise)
        {
            var player = BehindTheChecks.LoadExercise(exercise);
            vehicle = (Vehicle)player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics;
            return player;
        }

        private float Speed()
        {
            return Utils.SpeedInMeterPerSecond(vehicle.VehicleBase);
        }

        [Fact]
        public void TheLoadKeysSetTheSemiTrailersLoadAndItsPlaceOnTheBed()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var cargo = player.Container.Resolve<IVehicleService>().Trailers.Single().Dynamics.GetInteriorComponent<ICargo>();
            Assert.Equal(0.5f, cargo.FillLevel());

            // A weight, a step up and a step down, and the load moved to the front.
            foreach (var (key, fill) in new[] { (KeyCode.Underscore, 0.75f), (KeyCode.F15, 1f), (KeyCode.F14, 0.75f), (KeyCode.Tilde, 0f) })
            {
                Tap(key);
                Assert.Equal(fill, cargo.FillLevel(), 3);
            }

            Tap(KeyCode.LeftCurlyBracket);
            Assert.Equal(VehicleDynamics.Cargo.LoadPosition.Superior, cargo.LongitudinalPosition);

            // The event history tells each change in words, with the weight, the fill and the place.
            Engine.Run(2);
            var history = player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().eventHistoryLog;
            Assert.Equal("Carga: 0 kg, llenado 0%, posición: delante, centro, centro", history.Last(log => log.Id == "007").Body);
        }
    }
}
