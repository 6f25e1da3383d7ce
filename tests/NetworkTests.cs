using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using Host;
using CustomController = Rewired.CustomController;
using ReInput = Rewired.ReInput;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.Services.Telemetry;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.StandIn;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Two stations of this machine joined over a socket: the trainee's simulator runs in the test's own load context,
    /// the instructor station in a second one (Station), where the program's assemblies are loaded again, so that each
    /// has its own engine and statics, as two processes would. The test runs their frames in turn. Each simulator
    /// listens on a port of its own, so that no other run on this machine is joined.
    /// </summary>
    public class NetworkTests
    {
        [Fact]
        public void TheInstructorFindsTheSimulatorAndFollowsItsExerciseAndWeather()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            var environment = simulator.Container.Resolve<IEnvironmentService>();
            environment.SetModifier(EnvironmentParams.TWeather.CLOUDY);
            using var instructor = new Station(port);

            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(Sessions)).Contains("127.0.0.1:" + port + ":Simulation")));
            JoinFromTheList(instructor, port);

            Assert.Single(NetworkServer.connections, c => c != null && c.address == "127.0.0.1");
            Assert.Equal("FreePractice", instructor.Call<string>(nameof(ExerciseId)));
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(Weather)) == "CLOUDY"));
            environment.SetModifier(EnvironmentParams.TWeather.RAINY);
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(Weather)) == "RAINY"));
        }

        [Fact]
        public void TheInstructorsEscapeEndsTheSimulatorsExerciseAndTheSimulatorFinishesOnceTheInstructorHasClosed()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            bool instructorClosed = false;
            simulator.Container.Resolve<PIClosedNetSessionSignal>().Listen(() => instructorClosed = true);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            instructor.Call<object>(nameof(PressEscape));

            Assert.True(RunUntil(instructor, () => simulator.SimulatorFsm.ActiveStateName == SimulatorFsm.Results), simulator.SimulatorFsm.ActiveStateName);
            Assert.True(instructorClosed);
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(State)) == "Quit"));

            // The instructor's end closed its own log: the trainee's accept closes the simulator's, runs the batch and quits.
            simulator.SimulatorFsm.SendEvent(SimulatorFsm.Accept);
            var logged = CoreTests.Logged(() => Assert.True(simulator.Run(60), simulator.SimulatorFsm.ActiveStateName));
            Assert.Contains(logged, line => line.EndsWith(">>Proceso final batch"));
        }

        [Fact]
        public void TheSimulatorsEndOfExerciseEndsTheInstructorsAndBothLeaveTheSession()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            bool acknowledged = false;
            simulator.Container.Resolve<PILeavingNetSessionSignal>().Listen(() => acknowledged = true);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI").SetButtonValue("EscapePressed", true);

            Assert.True(RunUntil(instructor, () => simulator.SimulatorFsm.ActiveStateName == SimulatorFsm.Results), simulator.SimulatorFsm.ActiveStateName);
            Assert.True(acknowledged);
            Assert.False(NetworkServer.active);
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(State)) == "Quit"));
            Assert.False(instructor.Call<bool>(nameof(Connected)));
        }

        [Fact]
        public void TheInstructorGetsTheSimulatorsTelemetry()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            float value = simulator.Container.Resolve<IGlobalTelemetryService>().GetValue(TelemetryId.Velocity);
            Assert.True(RunUntil(instructor, () => instructor.Call<float?>(nameof(ReceivedTelemetry), TelemetryId.Velocity.Id) == value));
        }

        [Fact]
        public void TheInstructorsPanelsNameTheTraineesVehicleAndShowItsTelemetryAndBehaviourLevels()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            TurnTheKey(instructor);
            var rpm = simulator.Container.Resolve<IGlobalTelemetryService>();
            Func<string> expected = () => "MERCEDES ACTROS CON REMOLQUE - TESTLAND, " + string.Format("{0:0.00}", rpm.GetValue(TelemetryId.MotorRotation)) + ", NoneBreathalyzerSelectable NoneTirednessSelectable";
            Assert.True(RunUntil(instructor, () => rpm.GetValue(TelemetryId.MotorRotation) > 0f && instructor.Call<string>(nameof(InstructorPanels)) == expected()), instructor.Call<string>(nameof(InstructorPanels)));

            // The instructor's level reaches the trainee's driving camera.
            var behaviour = simulator.Container.Resolve<IAWSCameraService>().MainLogicCamera.EnvironmentCameras[0].GetComponent<UserBehavior>();
            Assert.True(instructor.Call<bool>(nameof(ClickPanelButton), "HighBreathalyzerSelectable"));
            Assert.True(RunUntil(instructor, () => behaviour.BreathalyzerLevel == BreathalyzerLevel.HIGH));
        }

        [Fact]
        public void TheInstructorsPanelsOfACarShowItsTelemetrySectionAndItsWeatherModifiersAsTheSimulatorHasThem()
        {
            int port = FreePort();
            var simulator = StartSimulator(port, "CarPractice");
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            var rpm = simulator.Container.Resolve<IGlobalTelemetryService>();
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(InstructorPanels)).StartsWith("SEAT LEÓN - TESTLAND, " + string.Format("{0:0.00}", rpm.GetValue(TelemetryId.MotorRotation)) + ", ")), instructor.Call<string>(nameof(InstructorPanels)));
            Assert.Empty(instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_WeatherModifiers)));
        }

        [Fact]
        public void TheInstructorsPanelsNameTheTraineesMotorbikeAndShowItsTelemetrySection()
        {
            int port = FreePort();
            var simulator = StartSimulator(port, "MotorcyclePractice");
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            TurnTheKey(instructor);
            var rpm = simulator.Container.Resolve<IGlobalTelemetryService>();
            Assert.True(RunUntil(instructor, () => rpm.GetValue(TelemetryId.MotorRotation) > 0f && instructor.Call<string>(nameof(InstructorPanels)).StartsWith("HONDA CB500 - TESTLAND, " + string.Format("{0:0.00}", rpm.GetValue(TelemetryId.MotorRotation)) + ", ")), instructor.Call<string>(nameof(InstructorPanels)));
        }

        [Fact]
        public void TheInstructorFollowsAMachinesExerciseOfTheSimulator()
        {
            int port = FreePort();
            StartSimulator(port, "ReachStackerPractice");
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            Assert.Equal("ReachStackerPractice", instructor.Call<string>(nameof(ExerciseId)));
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(RemoteVehicle)) == "KALMAR_DRF450"));
        }

        [Fact]
        public void TheInstructorsForkliftTelemetryShowsTheLoadThatTheForksTake()
        {
            int port = FreePort();
            var simulator = StartSimulator(port, "ForkliftPractice");
            var bus = simulator.Container.Resolve<IDataBusService>();
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            // At spawn point 5, facing the pallet: started, in drive, up to it until it is on the forks, and held there.
            simulator.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(5);
            TurnTheKey(instructor);
            int frames = 0;
            Input.SetKey(KeyCode.G, true);
            RunUntil(instructor, () => ++frames > 15);
            Input.SetKey(KeyCode.G, false);
            Input.SetKey(KeyCode.W, true);
            Assert.True(RunUntil(instructor, () => bus.Read<float>(DataBusKey.CargosMoved) > 0f));
            Input.SetKey(KeyCode.W, false);
            Input.SetKey(KeyCode.Space, true);
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(LoadsMoved)) == "1"), instructor.Call<string>(nameof(LoadsMoved)));
            Input.SetKey(KeyCode.Space, false);
        }

        [Fact]
        public void TheInstructorHearsOfEachInfractionTheSimulatorCounts()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);
            instructor.Call<string[]>(nameof(InfractionsHeard));

            var rule = UnityEngine.Object.FindObjectOfType<ContinuousInfraction>().GetComponent<PlayMakerFSM>();
            rule.FsmVariables.FindFsmBool(ResultsPrefabs.IsInfraction).Value = true;

            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(InfractionsHeard)).Length > 0));
            Assert.Equal(new[] { "ExerciseRule:Infraction" }, instructor.Call<string[]>(nameof(InfractionsHeard)));
            Assert.True(RunUntil(instructor, () => instructor.Call<int>(nameof(InfractionMessagesShown)) == 1));
        }

        [Fact]
        public void TheInstructorSeesTheTraineesVehicleWhereTheSimulatorPutsIt()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(RemoteVehicle)) == "MERCEDES_ACTROS_TRAILER"));

            simulator.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            var model = simulator.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D.transform.position;
            Assert.True(RunUntil(instructor, () => Vector3.Distance(model, ToVector(instructor.Call<float[]>(nameof(RemoteVehiclePosition)))) < 0.01f));
        }

        [Fact]
        public void TheInstructorsCopyOfTheTraineesVehicleLightsItsDippedBeamsWhenTheTraineeSwitchesThemOn()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);
            var dipped = simulator.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Transform.GetComponentInChildren<VehicleLightsDescriptor>().BeamLights[0];
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(RemoteLights)) != null), "no lights");
            Assert.Equal("ActrosModel(Clone): dipped off, _Dips 0", instructor.Call<string>(nameof(RemoteLights)));

            UnityEngine.Input.SetKey(KeyCode.Alpha7, true);
            Assert.True(RunUntil(instructor, () => dipped.enabled));
            UnityEngine.Input.SetKey(KeyCode.Alpha7, false);
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(RemoteLights)) == "ActrosModel(Clone): dipped on, _Dips 1"), instructor.Call<string>(nameof(RemoteLights)));
        }

        [Fact]
        public void TheInstructorBuildsTheSimulatorsTrafficCarsAndRaisesTheDustThatACarRaises()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);
            var cars = UnityEngine.Object.FindObjectsOfType<TellaDor.Services.Replay.JALTALORTrafficVehicleGraphicsSync>().Where(car => car.isServer).ToList();
            Assert.NotEmpty(cars);
            Assert.True(RunUntil(instructor, () => cars.All(car => instructor.Call<string>(nameof(TrafficCarCopy), car.netId.Value) == "dust off")));

            // On gravel, by a sunny day, a car that drives raises its dust (TrafficParticleEmmiter).
            var dust = cars[0]._descriptor.DustParticleClone.emission;
            dust.enabled = true;
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(TrafficCarCopy), cars[0].netId.Value) == "dust on"));
            Assert.Equal("dust off", instructor.Call<string>(nameof(TrafficCarCopy), cars[1].netId.Value));
        }

        [Fact]
        public void AnInstructorWithAWhiteListListsTheSimulatorsOfItsList()
        {
            int port = FreePort();
            StartSimulator(port);
            using var instructor = new Station(port, "127.0.0.1");

            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(Sessions)).Contains("127.0.0.1:" + port + ":Simulation")));
        }

        [Fact]
        public void AnInstructorWhoseSimulatorIsNotThereGetsTheConnectionErrorAndWaits()
        {
            var errors = new List<string>();
            Application.LogCallback onLog = (condition, stackTrace, type) =>
            {
                if (condition.Contains("OnClientError"))
                {
                    errors.Add(condition);
                }
            };
            Application.logMessageReceived += onLog;
            try
            {
                int port = FreePort();
                var instructor = (Player)BootInstructor(port, null);
                BehindTheChecks.RunTo(instructor, SimulatorFsm.Instructor);

                Connect(instructor, "127.0.0.1", port.ToString());
                Assert.True(RunUntil(null, () => errors.Count > 0));

                Assert.EndsWith("OnClientError -> Conx [127.0.0.1] ErrorCode [6]", errors[0]);
                Engine.Run(120);
                Assert.Equal("PILoadExercise", instructor.SimulatorFsm.ActiveStateName);
                Assert.Null(instructor.FailReason);
                Assert.False(instructor.Container.Resolve<INetworkService>().IsConnected());
            }
            finally
            {
                Application.logMessageReceived -= onLog;
            }
        }

        [Fact]
        public void TheInstructorsCameraButtonsShowItsCamerasOnItsPanelAndCloneTheViewOnTheSecondMonitor()
        {
            int port = FreePort();
            StartSimulator(port);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            Assert.Equal("PI SIM_DRIVER ActrosCameraPivotHead, PO SIM_DRIVER ActrosCameraPivotHead", instructor.Call<string>(nameof(Cameras)));
            Assert.Equal("PI PARENT ExternalBehind, PO SIM_DRIVER ActrosCameraPivotHead", instructor.Call<string>(nameof(ClickCameraButton), "InstructorExternalCamera"));
            Assert.Equal("PI FREE , PO SIM_DRIVER ActrosCameraPivotHead", instructor.Call<string>(nameof(ClickCameraButton), "FreeCamera"));
            Assert.Equal("PI FREE_2D , PO SIM_DRIVER ActrosCameraPivotHead", instructor.Call<string>(nameof(FreeCameraIn2D)));
            instructor.Call<string>(nameof(ClickCameraButton), "CloneView");
            Assert.Equal("PI PARENT ExternalAhead, PO PARENT ExternalAhead", instructor.Call<string>(nameof(ClickCameraButton), "InstructorExternalCamera"));
        }

        [Fact]
        public void TheInstructorsStudentCameraButtonShowsTheTraineesViewFromTheSimulatorsPivot()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);
            simulator.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            var behind = GameObject.Find("ExternalBehind").transform;
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(RemoteVehicle)) != null));

            Assert.Equal("PI PARENT ExternalBehind, PO SIM_DRIVER ActrosCameraPivotHead", instructor.Call<string>(nameof(ClickCameraButton), "StudentExternalCamera"));
            Assert.True(RunUntil(instructor, () => Vector3.Distance(behind.position, ToVector(instructor.Call<float[]>(nameof(PICameraPosition)))) < 0.01f));
        }

        [Fact]
        public void TheInstructorsStudentDrivingButtonShowsTheViewFromTheTraineesDrivingPositionAsTheVehicleMoves()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);
            var head = simulator.Container.Resolve<IAWSCameraService>().CurrentPivot.transform;
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(RemoteVehicle)) != null));

            Assert.Equal("PI SIM_DRIVER ActrosModelPIDrivingCameraPivotHead, PO SIM_DRIVER ActrosCameraPivotHead", instructor.Call<string>(nameof(ClickCameraButton), "StudentDrivingCamera"));
            simulator.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            Assert.True(RunUntil(instructor, () => Vector3.Distance(new Vector3(200f, 0f, 50f), head.position) < 5f
                && Vector3.Distance(head.position, ToVector(instructor.Call<float[]>(nameof(PICameraPosition)))) < 0.01f));
        }

        [Fact]
        public void TheInstructorsEnvironmentAndTrafficButtonsSetTheSimulatorsWeatherDaytimeAndTrafficAndSpawnAnAccidentACowAndABike()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            var environment = simulator.Container.Resolve<IEnvironmentService>();
            var traffic = simulator.Container.Resolve<ITrafficService>();
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            Assert.True(RunUntil(instructor, () => instructor.Call<bool>(nameof(ClickPanelButton), "Rainy")));
            instructor.Call<bool>(nameof(ClickPanelButton), "Night");
            instructor.Call<bool>(nameof(ClickPanelButton), "FewTraffic");
            instructor.Call<bool>(nameof(ClickPanelButton), "Accident");
            instructor.Call<bool>(nameof(ClickPanelButton), "Cow");
            instructor.Call<bool>(nameof(ClickPanelButton), "Bike");

            Assert.True(RunUntil(instructor, () => environment.EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.RAINY
                && environment.EnvironmentConfig.CurrentDaytime == EnvironmentParams.TDaytime.NIGHT && traffic.TrafficIntensity == 0.33f
                && GameObject.Find("TrafficCrash(Clone)") != null && GameObject.Find("CrossingAnimal(Clone)") != null && GameObject.Find("CrossingBike(Clone)") != null));
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(Weather)) == "RAINY"));
            // One snow thickness lit at a time: the one clicked, which stays lit when clicked again.
            instructor.Call<bool>(nameof(ClickPanelButton), "Snow40");
            Assert.Equal(new[] { nameof(HDES_PI_SnowThickness.SnowThickness40Selectable) }, instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_SnowThickness)));
            instructor.Call<bool>(nameof(ClickPanelButton), "Snow40");
            Assert.Equal(new[] { nameof(HDES_PI_SnowThickness.SnowThickness40Selectable) }, instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_SnowThickness)));
            // The animal and the bike cross the road (the event history has both, 021), and the instructor's station builds them too.
            var crossings = simulator.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().eventHistoryLog.Where(log => log.Id == "021");
            Assert.Equal(new[] { "animal", "bike" }, crossings.Select(log => log.Body.Split(' ').Last()));
            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(CrossingCopies)).SequenceEqual(new[] { "animal", "bike" })));
        }

        [Fact]
        public void TheInstructorsWeatherModifiersRowsSwitchTheSimulatorsFogAndOilAndLightAndItsFogIsAsThickAsTheSimulators()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);
            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_WeatherModifiers)) != null));
            Assert.DoesNotContain("FogButton", instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_WeatherModifiers)));
            var environment = simulator.Container.Resolve<IEnvironmentService>();
            bool On(EnvironmentParams.TModifier modifier) => environment.EnvironmentConfig.CurrentModifierEvents.Contains(modifier);

            // The instructor's Fog row switches the simulator's fog on, and lights.
            instructor.Call<bool>(nameof(ClickPanelButton), "FogButton");

            Assert.True(RunUntil(instructor, () => On(EnvironmentParams.TModifier.FOG) && instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_WeatherModifiers)).Contains("FogButton")));
            // The instructor's fog is as thick as the simulator's, and changes as the simulator's does when the trainee
            // switches the dipped beam, then the full beam, then the front fog lights on.
            Assert.True(RunUntil(instructor, () => instructor.Call<float>(nameof(FogDensity)) == FogDensity(null)), instructor.Call<float>(nameof(FogDensity)) + " against " + FogDensity(null));
            foreach (var key in new[] { KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9 })
            {
                float fog = FogDensity(null);
                UnityEngine.Input.SetKey(key, true);
                Assert.True(RunUntil(instructor, () => FogDensity(null) != fog));
                UnityEngine.Input.SetKey(key, false);
                Assert.True(RunUntil(instructor, () => instructor.Call<float>(nameof(FogDensity)) == FogDensity(null)), key + ": " + instructor.Call<float>(nameof(FogDensity)) + " against " + FogDensity(null));
            }

            // The Oil row switches the oil on; each row clicked again switches its modifier off, dimmed again.
            instructor.Call<bool>(nameof(ClickPanelButton), "OilButton");
            Assert.True(RunUntil(instructor, () => On(EnvironmentParams.TModifier.OIL) && instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_WeatherModifiers)).Contains("OilButton")));
            instructor.Call<bool>(nameof(ClickPanelButton), "FogButton");
            instructor.Call<bool>(nameof(ClickPanelButton), "OilButton");
            Assert.True(RunUntil(instructor, () => !On(EnvironmentParams.TModifier.FOG) && !On(EnvironmentParams.TModifier.OIL) && instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_WeatherModifiers)).Length == 0));
        }

        [Fact]
        public void TheInstructorsSocratesPageOffersTheDownloadsOfTheTelemetryAndReplayThatItLists()
        {
            int port = FreePort();
            StartSimulator(port);
            var folder = Directory.CreateTempSubdirectory("socrates").FullName;
            try
            {
                File.WriteAllText(Path.Combine(folder, "telemetry_S-7.smkt"), "telemetry");
                File.WriteAllText(Path.Combine(folder, "replay_S-7.smkrz"), "replay");
                using var instructor = new Station(port);
                using var web = new SMKsocratesCOMDLL.SocratesWeb(instructor.Call<string>(nameof(SocratesUrl)), folder);
                JoinExercise(instructor, port);
                Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(ClickSocratesPage)) != null));
                Engine.Run(1);

                Assert.Equal(new[] { "telemetryButton", "replayButton" }, instructor.Call<string[]>(nameof(ClickSocratesPage)));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheInstructorsTrafficPanelShowsTheExercisesTrafficIntensityAndItsTogglesSetTheSimulators()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            simulator.Container.Resolve<IContextService>().OriginalExerciseParameteres["TRAFFIC_INTENSITY"] = "0.33";
            var traffic = simulator.Container.Resolve<ITrafficService>();
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_TrafficIntensity)) != null));
            Assert.Equal(new[] { "fewTrafficButton" }, instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_TrafficIntensity)));
            instructor.Call<bool>(nameof(ClickPanelButton), "ManyTraffic");
            Assert.True(RunUntil(instructor, () => traffic.TrafficIntensity == 1f));
            Assert.Equal(new[] { "manyTrafficButton" }, instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_TrafficIntensity)));
        }

        [Fact]
        public void TheInstructorsTrafficPanelFallsBackToNoTrafficWhenTheSimulatorsIntensityIsLocked()
        {
            int port = FreePort();
            StartSimulator(port).Container.Resolve<ITrafficService>().TrafficIntensityLocked = true;
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            Assert.True(RunUntil(instructor, () => instructor.Call<bool>(nameof(ClickPanelButton), "ManyTraffic")));
            Assert.Equal(new[] { "manyTrafficButton" }, instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_TrafficIntensity)));
            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_TrafficIntensity)).SequenceEqual(new[] { "noneTrafficButton" })));
        }

        [Fact]
        public void TheInstructorsTrafficIntensityIsHiddenInAScenarioWithoutTrafficAndTheHaulersPanelOffersItsOwnFailures()
        {
            int port = FreePort();
            var breakdowns = StartSimulator(port, "QuarryHaulTruckPractice").Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.BreakdownController;
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_TrafficIntensity)) != null));
            Assert.False(instructor.Call<bool>(nameof(IsShown), "ManyTraffic"));
            Assert.True(instructor.Call<bool>(nameof(IsShown), "Accident"));
            instructor.Call<bool>(nameof(ClickPanelButton), "LowMotorOilPreassure");
            Assert.True(RunUntil(instructor, () => ((VehicleDynamics.Breakdown.BaseBreakdownController)breakdowns).IsBrokenDown(VehicleDynamics.Breakdown.Id.LowMotorOilPreassure)));
        }

        [Fact]
        public void TheInstructorsSpawnFailureAndPhysicsButtonsReachTheTraineesVehicle()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            var vehicle = simulator.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle;
            var breakdowns = new List<VehicleDynamics.Breakdown.Id>();
            vehicle.BreakdownController.OnBrokendown += breakdown => breakdowns.Add(breakdown.Id);
            var spawnPoints = simulator.Container.Resolve<ISpawnPointService>();
            bool At(int index) => Vector3.Distance(spawnPoints.GetSpawnPointByIndex(index).CalculatedSpawnPoint, vehicle.Transform.position) < 5f;
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            // Testland's five spawn points are offered: 4 the escape lane, 5 the pallets.
            Assert.True(RunUntil(instructor, () => instructor.Call<bool>(nameof(ClickPanelButton), "SpawnPoint4")));
            Assert.True(instructor.Call<bool>(nameof(IsShown), "SpawnPoint4") && instructor.Call<bool>(nameof(IsShown), "SpawnPoint5"));
            instructor.Call<bool>(nameof(ClickPanelButton), "BrokenBrakes");

            Assert.True(RunUntil(instructor, () => breakdowns.Count > 0 && At(4)));
            Assert.Equal(new[] { VehicleDynamics.Breakdown.Id.BrakeFailure }, breakdowns);
            instructor.Call<bool>(nameof(ClickPanelButton), "SpawnPoint5");
            Assert.True(RunUntil(instructor, () => At(5)));
            instructor.Call<bool>(nameof(ClickPanelButton), "PhysicsOff");
            Assert.True(RunUntil(instructor, () => !((TellaDor.Vehicles.BaseUserVehicle)vehicle).PhysicsEnabled));
            instructor.Call<bool>(nameof(ClickPanelButton), "PhysicsOn");
            Assert.True(RunUntil(instructor, () => ((TellaDor.Vehicles.BaseUserVehicle)vehicle).PhysicsEnabled));
        }

        [Fact]
        public void TheInstructorsWindPanelLightsTheExercisesDirectionAndSetsTheSimulatorsWindIntensityAndDirection()
        {
            int port = FreePort();
            var environment = StartSimulator(port, null, ("WIND_DIRECTION", "SOUTH")).Container.Resolve<IEnvironmentService>();
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_Wind)) != null));
            Assert.Contains(nameof(HDES_PI_Wind.BackDirectionSelectable), instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_Wind)));
            Assert.DoesNotContain(nameof(HDES_PI_Wind.FrontDirectionSelectable), instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_Wind)));
            instructor.Call<bool>(nameof(ClickPanelButton), "HighWind");
            Assert.True(RunUntil(instructor, () => environment.EnvironmentConfig.CurrentIntensityWind == EnvironmentParams.TIntensity.HIGH));
            instructor.Call<bool>(nameof(ClickPanelButton), "RightWind");
            Assert.True(RunUntil(instructor, () => environment.EnvironmentConfig.CurrentDirectionWind == EnvironmentParams.TDirection.EAST));
            Assert.Equal(Vector3.right * 37f, UnityEngine.Object.FindObjectOfType<DragForceManager>().mainVelocity);
            // One level and one direction lit: the last clicked.
            instructor.Call<bool>(nameof(ClickPanelButton), "BackWind");
            Assert.True(RunUntil(instructor, () => environment.EnvironmentConfig.CurrentDirectionWind == EnvironmentParams.TDirection.SOUTH));
            Assert.Equal(new[] { nameof(HDES_PI_Wind.HighLevelSelectable), nameof(HDES_PI_Wind.BackDirectionSelectable) }, instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_Wind)));
        }

        [Fact]
        public void TheInstructorsObserverPanelShowsTheTraineesGearAndSpeed()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            var telemetry = simulator.Container.Resolve<IGlobalTelemetryService>();
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            using (new KeyboardLines(new StringReader("press K\nwait 2\nrelease K\npress Return\nwait 3\nrelease Return\npress LeftShift\npress Alpha1\n" +
                "wait 2\nrelease Alpha1\npress W\nwait 2\nrelease LeftShift\nwait 40\nrelease W\n")))
            {
                Assert.True(RunUntil(instructor, () => telemetry.GetValue(TelemetryId.Velocity) > 5f));
                Assert.True(RunUntil(instructor, () => instructor.Call<int[]>(nameof(ObserverPanel)) is var shown && shown[0] == 1 && shown[1] > 5),
                    string.Join(",", instructor.Call<int[]>(nameof(ObserverPanel))));
            }
        }

        [Fact]
        public void TheInstructorsQuarryTakesTheHeightsThatTheTraineesExcavatorDigsInTheSandPileBeforeAndAfterItJoins()
        {
            int port = FreePort();
            var simulator = StartSimulator(port, "QuarryExcavatorPractice");
            simulator.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(4);
            var heights = SandPileHeights(null);
            int Dug() => SandPileHeights(null).Zip(heights, (now, before) => Math.Abs(now - before) > 0.001f).Count(dug => dug);

            // The sticks blocked to start the engine, then free; the boom lifts the shovel through the pile.
            using (new KeyboardLines(new StringReader("press K\nwait 2\nrelease K\nwait 2\npress KeypadPeriod\nwait 2\nrelease KeypadPeriod\nwait 2\n" +
                "press Return\nwait 3\nrelease Return\nwait 2\npress KeypadPeriod\nwait 2\nrelease KeypadPeriod\nwait 2\npress Keypad2\nwait 64\nrelease Keypad2\n")))
            {
                Engine.Run(90);
            }

            int dug = Dug();
            Assert.True(dug > 0);
            using var instructor = new Station(port);
            instructor.Call<string[]>(nameof(VehicleArrivalExceptions));
            JoinExercise(instructor, port);
            Assert.True(RunUntil(instructor, () => ShowsTheSimulatorsHeights(instructor)));
            // The EX5500 has no synced lights: its arrival on the instructor's station throws nothing.
            Assert.Equal("HITACHI_EX5500", instructor.Call<string>(nameof(RemoteVehicle)));
            Assert.Empty(instructor.Call<string[]>(nameof(VehicleArrivalExceptions)));

            // The boom comes down through the pile: its heights change again.
            using (new KeyboardLines(new StringReader("press Keypad8\nwait 40\nrelease Keypad8\n")))
            {
                Assert.True(RunUntil(instructor, () => Dug() > dug));
                Assert.True(RunUntil(instructor, () => ShowsTheSimulatorsHeights(instructor)));
            }
        }

        [Fact]
        public void TheInstructorsMineTakesTheHeightsOfTheLoadersSandPileBeforeAndAfterTheTraineeDigsIt()
        {
            int port = FreePort();
            StartSimulator(port, "MinePractice");
            var start = LoaderSandPile(null);
            using var instructor = new Station(port);
            instructor.Call<string[]>(nameof(VehicleArrivalExceptions));
            JoinExercise(instructor, port);
            Assert.True(RunUntil(instructor, () => ShowsTheSimulatorsPile(instructor)));
            // The loader has no synced lights: its arrival on the instructor's station throws nothing.
            Assert.Equal("CAT_950M", instructor.Call<string>(nameof(RemoteVehicle)));
            Assert.Empty(instructor.Call<string[]>(nameof(VehicleArrivalExceptions)));

            // The key turned, the boom lowered into the pile, the bucket curled up through it: it digs the pile.
            using (new KeyboardLines(new StringReader("press K\nwait 2\nrelease K\nwait 2\npress Return\nwait 3\nrelease Return\nwait 2\n" +
                "press Keypad8\nwait 60\nrelease Keypad8\nwait 2\npress Keypad1\nwait 40\nrelease Keypad1\nwait 2\npress Keypad2\nwait 60\nrelease Keypad2\n")))
            {
                Assert.True(RunUntil(instructor, () => !LoaderSandPile(null).SequenceEqual(start) && ShowsTheSimulatorsPile(instructor)));
            }
        }

        [Fact]
        public void TheInstructorsBusPanelsRequestIsLitUntilTheSimulatorServesIt()
        {
            int port = FreePort();
            var simulator = StartSimulator(port, "BusPractice");
            using var instructor = new Station(port);
            JoinExercise(instructor, port);
            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_Bus)) is string[] lit && lit.Length == 0));

            Assert.True(instructor.Call<bool>(nameof(ClickPanelButton), "UploadRequestedByCommon"));
            Assert.Equal(new[] { nameof(HDES_PI_Bus.UploadRequestedForCommonSelectable) }, instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_Bus)));

            // The passengers wait at the stop where the bus stands; the trainee opens the door and they board.
            var passengers = (TellaDor.Services.Passengers.IBusStopPassengersManager)simulator.Container.Resolve<IPassengersService>();
            Assert.True(RunUntil(instructor, () => passengers.IsStopRequested(TellaDor.Services.Passengers.PassengerType.Common)));
            simulator.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IDoorCollection>().ToogleMainDoor();
            Assert.True(RunUntil(instructor, () => !passengers.IsStopRequested(TellaDor.Services.Passengers.PassengerType.Common)));
            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(LitOptions), nameof(HDES_PI_Bus)).Length == 0));
        }

        [Fact]
        public void TheInstructorBuildsEveryObjectThatTheSimulatorSpawnsOnTheNetworkWithThePassengersPool()
        {
            int port = FreePort();
            StartSimulator(port);
            int passengers = UnityEngine.Object.FindObjectsOfType<TellaDor.Services.Passengers.PassengerDescriptor>(true).Length;
            Assert.True(passengers > 0);
            using var instructor = new Station(port);
            JoinExercise(instructor, port);

            Assert.True(RunUntil(instructor, () => instructor.Call<int>(nameof(NetObjects)) == NetworkServer.objects.Count), instructor.Call<int>(nameof(NetObjects)) + " of " + NetworkServer.objects.Count);
            Assert.Equal(passengers, instructor.Call<int>(nameof(PassengerCopies)));
        }

        [Fact]
        public void TheInstructorsCabCameraPanelPlaysTheSimulatorsCameraWhileItFollowsItsExercise()
        {
            int port = FreePort();
            var simulator = StartSimulator(port);
            using var instructor = new Station(port);
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(State)) == SimulatorFsm.Instructor));

            // The session button with the simulator's serial number (behind the checks its validation has not read it to announce).
            instructor.Call<object>(nameof(ConnectAs), "127.0.0.1", port.ToString(), simulator.Container.Resolve<IContextService>().CurrentSimulatorInfo.SerialNumber);
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(CamStream)) == "rtsp://admin:admin@127.0.0.1:88/videoSub"));

            instructor.Call<object>(nameof(PressEscape));
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(CamStream)) == "No hay simulación en curso"));
        }

        [Fact]
        public void TheInstructorsCabCameraPanelTellsThatTheSimulatorHasNoCamera()
        {
            int port = FreePort();
            StartSimulator(port);
            using var instructor = new Station(port);
            Assert.True(RunUntil(instructor, () => instructor.Call<string[]>(nameof(Sessions)).Contains("127.0.0.1:" + port + ":Simulation")));
            JoinFromTheList(instructor, port);

            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(CamStream)) == "El simulador no tiene cámara"));
        }

        /// <summary>Whether the instructor's sand pile has the simulator's heights (they go on the network to the thousandth of its height).</summary>
        private static bool ShowsTheSimulatorsHeights(Station instructor) =>
            instructor.Call<float[]>(nameof(SandPileHeights)) is float[] shown && shown.Zip(SandPileHeights(null), (copy, dug) => Math.Abs(copy - dug) <= 0.001f).All(same => same);

        /// <summary>Whether the instructor's copy of the Mine's loader's sand pile has the simulator's heights.</summary>
        private static bool ShowsTheSimulatorsPile(Station instructor) =>
            instructor.Call<float[]>(nameof(LoaderSandPile)).Zip(LoaderSandPile(null), (copy, dug) => Math.Abs(copy - dug) <= 0.001f).All(same => same);

        /// <summary>The heights of the Mine's loader's sand pile, vertex by vertex.</summary>
        private static float[] LoaderSandPile(Player station) => ReplayTests.Heights("LoaderSandPile");

        /// <summary>The trainee's simulator in the exercise, with the parameters that the trainee changed on its options.</summary>
        private static Player StartSimulator(int port, string exerciseId = null, params (string key, string value)[] parameters)
        {
            var simulator = BehindTheChecks.LoadExerciseWith(exerciseId, Overrides(port), parameters);
            BehindTheChecks.RunTo(simulator, SimulatorFsm.Exercise);
            return simulator;
        }

        /// <summary>The instructor clicks the simulator's row in its session list and runs until it follows the simulator's exercise.</summary>
        private static void JoinFromTheList(Station instructor, int port)
        {
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(State)) == SimulatorFsm.Instructor));
            Assert.True(RunUntil(instructor, () => instructor.Call<bool>(nameof(ClickSession), port.ToString())));
            Assert.True(RunUntil(instructor, () => instructor.Call<bool>(nameof(Follows))), instructor.Call<string>(nameof(State)));
        }

        /// <summary>The trainee turns the key to contact and holds it to start, while the instructor's frames run too.</summary>
        private static void TurnTheKey(Station instructor)
        {
            foreach (var key in new[] { KeyCode.K, KeyCode.Return })
            {
                int frames = 0;
                Input.SetKey(key, true);
                RunUntil(instructor, () => ++frames > 3);
                Input.SetKey(key, false);
            }
        }

        /// <summary>The instructor chooses the simulator's session and runs until it follows the simulator's exercise.</summary>
        private static void JoinExercise(Station instructor, int port)
        {
            Assert.True(RunUntil(instructor, () => instructor.Call<string>(nameof(State)) == SimulatorFsm.Instructor));
            instructor.Call<object>(nameof(Connect), "127.0.0.1", port.ToString());
            Assert.True(RunUntil(instructor, () => instructor.Call<bool>(nameof(Follows))), instructor.Call<string>(nameof(State)));
        }

        private static Action<Zenject.DiContainer> Overrides(int port, params Param[] more)
        {
            var overrides = new List<Param>(more) { new Param("Configuration_NetPort", port.ToString()) };
            return c => c.Bind<List<Param>>().WithId("overrideParams").FromInstance(overrides);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Runs the frames of this station and of the other, in turn, until the condition holds (at most 60 s of the wall
        /// clock, in which the socket's messages arrive: a loaded machine runs some 300 frames of both in 20 s).
        /// </summary>
        private static bool RunUntil(Station other, Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < 60)
            {
                if (condition())
                {
                    return true;
                }

                Engine.Frame();
                other?.Call<object>(nameof(Frame));
                Thread.Sleep(1);
            }

            return condition();
        }

        // What the instructor station does, run in its own load context (Station.Call).

        private static object BootInstructor(int port, string[] whiteList)
        {
            var product = new Param("Configuration_ProductModel", "SIMULATORPI");
            return BehindTheChecks.Boot(Mode.Instructor, null, whiteList == null ? Overrides(port, product) : Overrides(port, product, new Param("Debug_NetworkWhiteList", whiteList)));
        }

        private static object Frame()
        {
            Engine.Frame();
            return null;
        }

        private static string State(Player instructor) => instructor.SimulatorFsm.ActiveStateName;

        /// <summary>Whether the instructor follows the exercise: its exercise FSM runs (it shows the in-game PI screen).</summary>
        private static bool Follows(Player instructor) =>
            State(instructor) == NetworkFsm.InstructorExercise && UnityEngine.Object.FindObjectsOfType<PlayMakerFSM>().Any(fsm => fsm.FsmName == "Exercise" && fsm.ActiveStateName == "Run");

        private static string[] Sessions(Player instructor) =>
            ((SimNetworkManager)instructor.Container.Resolve<INetworkService>()).Sessions.Values.Select(s => s.Address + ":" + s.Port + ":" + s.Status).ToArray();

        /// <summary>Clicks the connect button of the simulator's row in the instructor's session list, once the row shows it in simulation; true once the instructor has left the list.</summary>
        private static bool ClickSession(Player instructor, string port)
        {
            var row = UnityEngine.Object.FindObjectsOfType<HFsmPISessionButton>().FirstOrDefault(r => r.SimulatorNetSession != null && r.SimulatorNetSession.Port == port && r.stateText.text == "En simulación");
            row?.conectButton.onClick.Invoke();
            return instructor.SimulatorFsm.ActiveStateName != SimulatorFsm.Instructor;
        }

        /// <summary>What the session button of the simulator's session does (HFsmPISessionButton.ConectToPI).</summary>
        private static object Connect(Player instructor, string address, string port)
        {
            var session = ((SimNetworkManager)instructor.Container.Resolve<INetworkService>()).Sessions.Values.FirstOrDefault(s => s.Port == port);
            return ConnectAs(instructor, address, port, session == null ? "" : session.SerialNumber);
        }

        private static object ConnectAs(Player instructor, string address, string port, string serialNumber)
        {
            instructor.Container.Resolve<IContextService>().SetVariableValue("Remote_Serial_Number", serialNumber);
            instructor.Container.Resolve<INetworkService>().SetSimulationAddress(address, port);
            instructor.SimulatorFsm.SendEvent(NetworkFsm.Connect);
            return null;
        }

        private static object PressEscape(Player instructor)
        {
            ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI").SetButtonValue("EscapePressed", true);
            return null;
        }

        /// <summary>The last value of the simulator's telemetry that the instructor's telemetry service received, if any.</summary>
        private static float? ReceivedTelemetry(Player instructor, int id)
        {
            float value;
            return instructor.Container.Resolve<IGlobalTelemetryService>().TryGetValue(TelemetryId.GetTelemetryById(id), out value) ? value : (float?)null;
        }

        private static List<string> infractionsHeard;

        /// <summary>The infractions that the instructor's infraction service has told (it listens from the first call).</summary>
        private static string[] InfractionsHeard(Player instructor)
        {
            if (infractionsHeard == null)
            {
                infractionsHeard = new List<string>();
                instructor.Container.Resolve<TellaDor.Services.Infraction.IInfractionService>()
                    .SubscribeAnyInfraction(infraction => infractionsHeard.Add(infraction.Id + ":" + infraction.Category));
            }

            return infractionsHeard.ToArray();
        }

        private static List<string> vehicleArrivalExceptions;

        /// <summary>
        /// The exceptions that the instructor's vehicle service met as it told its subscribers of the trainee's vehicle
        /// (OnRemoteVehicle, raised in its Tick); it listens from the first call.
        /// </summary>
        private static string[] VehicleArrivalExceptions(Player instructor)
        {
            if (vehicleArrivalExceptions == null)
            {
                vehicleArrivalExceptions = new List<string>();
                Application.logMessageReceived += (condition, stackTrace, type) =>
                {
                    if (type == LogType.Exception && stackTrace.Contains("VehicleService.Tick"))
                    {
                        vehicleArrivalExceptions.Add(condition);
                    }
                };
            }

            return vehicleArrivalExceptions.ToArray();
        }

        /// <summary>The trainee's vehicle that the instructor's vehicle service sees, once it has seen it.</summary>
        private static string RemoteVehicle(Player instructor) =>
            instructor.Container.Resolve<VehicleDynamics.IVehicleService>().RemoteMotorVehicle == null ? null : instructor.Container.Resolve<VehicleDynamics.IVehicleService>().RemoteStaticInfo.MenuKey;

        private static float[] RemoteVehiclePosition(Player instructor)
        {
            var position = instructor.Container.Resolve<VehicleDynamics.IVehicleService>().RemoteMotorVehicle.Position;
            return new[] { position.x, position.y, position.z };
        }

        /// <summary>The trainee's light set as the instructor's station shows it: the model it joined, its dipped beam
        /// and the model's dipped beams' shader value; null until the lights have joined a model.</summary>
        private static string RemoteLights(Player instructor)
        {
            var lights = UnityEngine.Object.FindObjectsOfType<VehicleLightsSync>().FirstOrDefault(sync => sync.transform.parent != null);
            if (lights == null)
            {
                return null;
            }

            var block = new MaterialPropertyBlock();
            lights.transform.parent.GetComponent<VehicleMeshDescriptor>().mainSkinnedMesh.GetPropertyBlock(block);
            return lights.transform.parent.name + ": dipped " + (lights.descriptor.BeamLights[0].enabled ? "on" : "off") + ", _Dips " + block.GetFloat("_Dips");
        }

        /// <summary>The instructor's copy of a traffic car of the simulator: whether its graphics are built and its dust on.</summary>
        private static string TrafficCarCopy(Player instructor, uint netId)
        {
            var copy = ClientScene.FindLocalObject(new NetworkInstanceId(netId));
            var graphics = copy == null ? null : copy.GetComponent<SMKTrafficVehicleGraphicsDescriptor>();
            if (graphics == null || graphics.DustParticleClone == null)
            {
                return null;
            }

            return graphics.DustParticleClone.isEmitting && graphics.DustParticleClone.gameObject.activeInHierarchy ? "dust on" : "dust off";
        }

        private static Vector3 ToVector(float[] xyz) => new Vector3(xyz[0], xyz[1], xyz[2]);

        /// <summary>Where the instructor's panel (PI) and second monitor (PO) cameras are: their behaviour and pivot.</summary>
        private static string Cameras(Player instructor)
        {
            var cameras = instructor.Container.Resolve<IAWSPIPOCameraService>();
            return "PI " + Camera(cameras.PILogicCamera) + ", PO " + Camera(cameras.POLogicCamera);
        }

        private static float[] PICameraPosition(Player instructor)
        {
            var position = instructor.Container.Resolve<IAWSPIPOCameraService>().PILogicCamera.CameraGameObject.transform.position;
            return new[] { position.x, position.y, position.z };
        }

        private static string Camera(ILogicCamera camera)
        {
            if (camera == null) return "null";
            var parent = camera.CameraGameObject.transform.parent;
            return camera.CameraGameObject.GetComponent<PlayMakerFSM>().ActiveStateName + " " + (parent == null ? string.Empty : parent.name);
        }

        /// <summary>A click on a button of the instructor's in-game screen (what the event system sends to its click handlers).</summary>
        private static string ClickCameraButton(Player instructor, string name)
        {
            var button = UnityEngine.Object.FindObjectsOfType<HCOM_PI_CameraButton>().Single(b => b.name == name).gameObject;
            foreach (var handler in button.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
            }

            return Cameras(instructor);
        }

        /// <summary>
        /// A click on a button of the instructor's panel of commands (InstructorScreen), once the panel is shown; tells
        /// whether it was there.
        /// </summary>
        private static bool ClickPanelButton(Player instructor, string name)
        {
            var screen = UnityEngine.Object.FindObjectOfType<HSCR_InstructorScreen>();
            var button = screen == null ? null : screen.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name);
            if (button == null)
            {
                return false;
            }

            foreach (var handler in button.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
            }

            return true;
        }

        /// <summary>Whether an option of the instructor's panel of commands is shown.</summary>
        private static bool IsShown(Player instructor, string name) =>
            UnityEngine.Object.FindObjectOfType<HSCR_InstructorScreen>().GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject.activeInHierarchy;

        /// <summary>The gear and the km/h that the instructor's observer panel shows (its lit digits).</summary>
        private static int[] ObserverPanel(Player instructor)
        {
            var screen = UnityEngine.Object.FindObjectOfType<HSCR_InstructorScreen>();
            var panel = screen == null ? null : screen.GetComponentInChildren<HDES_IG_ObserverPanel>();
            if (panel == null)
            {
                return new[] { -1, -1 };
            }

            int Lit(UnityEngine.UI.Image[] digits) => Array.FindIndex(digits, digit => digit.gameObject.activeSelf);
            return new[] { Lit(panel.littleGear.Numbers), Lit(panel.velocity.NumbersHundred) * 100 + Lit(panel.velocity.NumbersTen) * 10 + Lit(panel.velocity.NumbersUnit) };
        }

        /// <summary>
        /// The options that a panel of the instructor's screen shows on (a toggle on, another selectable lit), by the
        /// descriptor's field; null until the panel is shown.
        /// </summary>
        private static string[] LitOptions(Player instructor, string descriptor)
        {
            var screen = UnityEngine.Object.FindObjectOfType<HSCR_InstructorScreen>();
            var panel = screen == null ? null : screen.GetComponentsInChildren<AbstractHComponentDescriptor>(true).FirstOrDefault(d => d.GetType().Name == descriptor);
            if (panel == null)
            {
                return null;
            }

            bool Lit(UnityEngine.UI.Selectable option) => option is UnityEngine.UI.Toggle toggle ? toggle.isOn : option.targetGraphic != null && option.targetGraphic.color.a == 1f;
            return panel.GetType().GetFields().Where(f => typeof(UnityEngine.UI.Selectable).IsAssignableFrom(f.FieldType))
                .Where(f => f.GetValue(panel) is UnityEngine.UI.Selectable option && option != null && Lit(option)).Select(f => f.Name).ToArray();
        }

        private static string SocratesUrl(Player instructor) => instructor.Container.Resolve<IConfiguration>().ProductModel.ProductSocratesURL;

        /// <summary>The instructor turns the Socrates page on and clicks it: the download buttons that its popup then shows.</summary>
        private static string[] ClickSocratesPage(Player instructor)
        {
            var panel = UnityEngine.Object.FindObjectOfType<HDES_PI_SocratesAndTelemetryPanel>();
            if (panel == null)
            {
                return null;
            }

            panel.SocratesToggle.isOn = true;
            panel.GetComponentInChildren<SMKBrowserUI>().OnPointerDown(new PointerEventData(EventSystem.current));
            var popup = panel.GetComponent<BrowserPopup>();
            return new[] { popup.telemetryButton, popup.replayButton, popup.openFileButton }.Where(b => b.gameObject.activeSelf).Select(b => b.name).ToArray();
        }

        /// <summary>How many infraction messages the instructor's message panel shows.</summary>
        private static int InfractionMessagesShown(Player instructor)
        {
            var screen = UnityEngine.Object.FindObjectOfType<HSCR_InstructorScreen>();
            var panel = screen == null ? null : screen.GetComponentInChildren<HDES_IG_MessagePanel>();
            return panel == null ? 0 : panel.verticalLayout.GetComponentsInChildren<HDES_IG_MessagePanelPrefab>().Length;
        }

        /// <summary>The free camera's 2D mode (the signal of the camera's 2D mode button).</summary>
        private static string FreeCameraIn2D(Player instructor)
        {
            instructor.Container.Resolve<TrainingManager.Signals.Camera2DModeSignal>().Fire();
            return Cameras(instructor);
        }

        /// <summary>The title of the instructor's general panel and the rpm of its vehicle's telemetry panel (a car's, motorbike's or truck's).</summary>
        private static string InstructorPanels(Player instructor)
        {
            var title = UnityEngine.Object.FindObjectOfType<HDES_PI_GeneralPanel>();
            var telemetry = UnityEngine.Object.FindObjectOfType<HDES_PI_VehicleTelemetry>();
            var sliders = telemetry == null ? default : telemetry.CarPanel.Available ? telemetry.CarPanel.BasicSliders : telemetry.MotorbikePanel.Available ? telemetry.MotorbikePanel.BasicSliders : telemetry.TruckPanel.BasicSliders;
            var levels = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Toggle>().Where(t => t.isOn && t.GetComponentInParent<HDES_PI_UserBehavior>() != null).Select(t => t.name);
            return (title == null ? "no general panel" : title.Title.text) + ", " + (telemetry == null ? "no telemetry panel" : sliders.RPMValueText.text) +
                ", " + string.Join(" ", levels.OrderBy(n => n));
        }

        /// <summary>The loads moved that the instructor's forklift telemetry panel shows.</summary>
        private static string LoadsMoved(Player instructor)
        {
            var telemetry = UnityEngine.Object.FindObjectOfType<HDES_PI_VehicleTelemetry>();
            return telemetry == null ? null : telemetry.LogSimPanel.ForkElements.LoadsMovedText.text;
        }

        /// <summary>The stream that the instructor's cab camera panel plays, else the text that its information shows.</summary>
        private static string CamStream(Player instructor)
        {
            var panel = UnityEngine.Object.FindObjectOfType<HDES_PI_CamStreaming>();
            return panel == null ? null : panel.PlayVlc.IsPlaying ? panel.PlayVlc.CurrentUrl : panel.infoGO.activeSelf ? panel.infoText.text : "";
        }

        /// <summary>The kinds of the crossing entities that the instructor's station has built.</summary>
        private static string[] CrossingCopies(Player instructor) =>
            UnityEngine.Object.FindObjectsOfType<CrossingEntityMovement>(true).Select(entity => entity.Type.ToString()).OrderBy(type => type).ToArray();

        /// <summary>The networked objects that the instructor's station has built.</summary>
        private static int NetObjects(Player instructor) => ClientScene.objects.Count;

        private static int PassengerCopies(Player instructor) => UnityEngine.Object.FindObjectsOfType<TellaDor.Services.Passengers.PassengerDescriptor>(true).Length;

        private static bool Connected(Player instructor) => instructor.Container.Resolve<INetworkService>().IsConnected();

        /// <summary>The normalized heights of the quarry's sand pile, sample by sample; null until it is initialized.</summary>
        private static float[] SandPileHeights(Player station)
        {
            var pile = UnityEngine.Object.FindObjectOfType<TellaDor.Services.DeformableTerrains.DeformableTerrain>();
            if (pile == null || !pile.IsInitialized)
            {
                return null;
            }

            return Enumerable.Range(0, pile.NumSamplesX * pile.NumSamplesZ).Select(i => pile.GetHeight(i % pile.NumSamplesX, i / pile.NumSamplesX)).ToArray();
        }

        /// <summary>The density of the fog of the station's sky.</summary>
        private static float FogDensity(Player station) => EnviroSky.instance.Weather.currentActiveWeatherPreset.fogDensity;

        private static string ExerciseId(Player instructor) =>
            instructor.Container.Resolve<IExerciseConfigurationPlugin>().ExerciseConfiguration.ExerciseTemplate.Id;

        private static string Weather(Player instructor) =>
            instructor.Container.Resolve<IEnvironmentService>().EnvironmentConfig.CurrentWeather.ToString();

        /// <summary>
        /// The instructor's station: the program's assemblies loaded again in a load context of their own, booted behind
        /// the licence checks as a test begins, on the simulator's port.
        /// </summary>
        private sealed class Station : IDisposable
        {
            private readonly StationContext context = new StationContext();
            private readonly Type tests;

            public Station(int port, params string[] whiteList)
            {
                tests = context.LoadFromAssemblyPath(typeof(NetworkTests).Assembly.Location).GetType(typeof(NetworkTests).FullName);
                Player = Call<object>(nameof(BootInstructor), port, whiteList.Length == 0 ? null : whiteList);
            }

            public object Player { get; }

            /// <summary>Runs one of the station-side methods above in the station (the player is passed first when it exists).</summary>
            public T Call<T>(string method, params object[] arguments)
            {
                var target = tests.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static);
                if (Player != null && target.GetParameters().Length == arguments.Length + 1)
                {
                    arguments = new[] { Player }.Concat(arguments).ToArray();
                }

                try
                {
                    return (T)target.Invoke(null, arguments);
                }
                catch (TargetInvocationException e)
                {
                    throw new Exception("In the instructor's station: " + e.InnerException.Message, e.InnerException);
                }
            }

            /// <summary>Ends the station's scene (its network node closes with it).</summary>
            public void Dispose()
            {
                context.LoadFromAssemblyName(typeof(Engine).Assembly.GetName()).GetType(typeof(Engine).FullName).GetMethod(nameof(Engine.Reset)).Invoke(null, null);
            }
        }

        /// <summary>Loads the assemblies of the test's folder anew; the framework's are shared.</summary>
        private sealed class StationContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
