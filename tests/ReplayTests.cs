using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Replay;
using TellaDor.Services.Telemetry;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.EventSystems;
using Engine = UnityEngine.StandIn.Engine;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;

namespace Program.Tests
{
    public class ReplayTests
    {
        /// <summary>The truck driven off for about two seconds once, for the tests of this class.</summary>
        private static readonly Lazy<Drive> Driven = new Lazy<Drive>(DriveTheTruck);

        [Fact]
        public void ARecordedExerciseIsWrittenAtItsEndAndLoadsAgainInReplayMode()
        {
            // Another trainee's exercise, in a start after the truck's: its LMS session, so its recording, is its own.
            var driven = Driven.Value;
            var simulation = BehindTheChecks.Boot();
            BehindTheChecks.EnterCpf(simulation, "22222222222");
            BehindTheChecks.RunTo(simulation, SimulatorFsm.ExerciseConfirmation);
            simulation.SimulatorFsm.SendEvent(SimulatorFsm.Accept);
            Assert.True(Engine.RunUntil(() => simulation.Ready || simulation.FailReason != null, 1800) && simulation.Ready, simulation.FailReason);
            var recorded = new Drive().NamedFor(simulation);
            Assert.NotEqual(driven.ReplayFile, recorded.ReplayFile);
            File.Delete(recorded.ReplayFile);

            simulation.Orchestrator.InvokeEndExercise();

            Assert.True(File.Exists(recorded.ReplayFile) && File.Exists(driven.ReplayFile));
            var replay = LoadReplay(recorded);
            File.Delete(recorded.ReplayFile);
            BehindTheChecks.RunTo(replay, SimulatorFsm.Replay);

            replay.Container.Resolve<ExitGUIControlSignal>().Fire();

            Assert.True(replay.Run(600), replay.SimulatorFsm.ActiveStateName);
        }

        [Fact]
        public void TheReplayPutsTheTruckAndItsCameraAlongTheDrivenPathPlaysPausesAndRunsFasterWithTheRunsTelemetry()
        {
            var drive = Driven.Value;
            var replay = LoadReplay(drive);
            var service = replay.Container.Resolve<ISceneReplayService>();
            var truck = service.GraphicVehicles[0].transform;
            Assert.Equal(drive.LastIndex, service.LastReplayIndex);
            Assert.NotNull(service.FindReplayObjectOfType<ReplayCameraDescriptor>());

            foreach (var point in drive.Path)
            {
                service.GoToIndex((float)point.Key / service.LastReplayIndex);
                Assert.True(Vector3.Distance(point.Value, truck.position) < 0.01f, "At index " + point.Key + " the truck is at " + truck.position + ", not at " + point.Value);
            }

            service.StartReplay(0f);
            Engine.Run(60);
            Assert.True(service.IsPlaying);
            Assert.Equal(60, service.CurrentReplayIndex);
            Assert.True(Vector3.Distance(drive.Path[60], truck.position) < 0.01f);
            service.PauseReplay();
            Engine.Run(5);
            Assert.Equal(60, service.CurrentReplayIndex);

            Time.timeScale = 2f;
            try
            {
                service.StartReplay(60f / service.LastReplayIndex);
                Engine.Run(10);
                Assert.Equal(80, service.CurrentReplayIndex);
            }
            finally
            {
                Time.timeScale = 1f;
            }

            var line = File.ReadLines(drive.TelemetryFile).Skip(2).First().Split(';');
            service.GoToIndex(float.Parse(line.Last()) / service.LastReplayIndex);
            Assert.Equal(float.Parse(line[4], new CultureInfo("es-ES")), replay.Container.Resolve<IGlobalTelemetryService>().GetValue(TelemetryId.Velocity), 4);
        }

        [Fact]
        public void TheReplayedTrucksDippedBeamComesOnWhereTheTraineeSwitchedItOnAndThickensTheFogAsItDid()
        {
            var drive = Driven.Value;
            Assert.InRange(drive.DippedOn, 1, drive.LastIndex - 4);
            Assert.True(drive.FogDipped > drive.Fog);
            var service = LoadReplay(drive).Container.Resolve<ISceneReplayService>();
            var sky = EnviroSky.instance.Weather;
            var truck = service.GraphicVehicles[0];
            var dipped = truck.GetComponentInChildren<VehicleLightsDescriptor>().BeamLights[0];
            var switched = new List<object>();
            truck.GetComponentInChildren<ReplayUserVehicleLightsPlayer>().OnDipLights += light => switched.Add(light.Value);

            Assert.False(dipped.enabled);
            Assert.Equal(drive.Fog, sky.currentActiveWeatherPreset.fogDensity);
            service.GoToIndex((drive.DippedOn + 4f) / service.LastReplayIndex);
            Assert.True(dipped.enabled);
            Assert.Equal(drive.FogDipped, sky.currentActiveWeatherPreset.fogDensity);
            service.GoToIndex((drive.DippedOn - 1f) / service.LastReplayIndex);
            Assert.False(dipped.enabled);
            Assert.Equal(drive.Fog, sky.currentActiveWeatherPreset.fogDensity);
            Assert.Equal(new object[] { true, false }, switched);
        }

        [Fact]
        public void TheTrafficCarsAnAccidentAndACrossingPedestrianAreBuiltAgainForTheReplayWhereTheyWere()
        {
            var simulation = BehindTheChecks.LoadExercise("CarPractice");
            var record = simulation.Container.Resolve<IRecordService>();
            var cars = simulation.Container.Resolve<ITrafficService>().TrafficSpawner.TrafficCars;
            // An accident ahead and a pedestrian crossing further on, spawned on the network
            simulation.Container.Resolve<ITrafficService>().SpawnAccidentByDistance(20f);
            Engine.Run(5);
            simulation.Container.Resolve<ITrafficService>().SpawnCrossingEntityByDistance(TCrossingEntityType.pedestrian, 40f);
            var pedestrian = GameObject.Find("CrossingPedestrian(Clone)").transform;
            Engine.Run(70);
            var crashed = GameObject.Find("TrafficCrash(Clone)").transform.GetChild(0).position;
            var driven = new Dictionary<int, List<Vector3>>();
            var walked = new Dictionary<int, Vector3>();
            while (driven.Count < 2)
            {
                Engine.Run(driven.Count == 0 ? 1 : 30);
                if ((record.CurrentIndex - 1) % 4 == 0)
                {
                    driven[record.CurrentIndex - 1] = cars.Where(car => car.gameObject.activeInHierarchy).Select(car => car.transform.position).ToList();
                    walked[record.CurrentIndex - 1] = pedestrian.position;
                }
            }
            var recorded = Path.Combine("Temp", "replay_" + simulation.Container.Resolve<IContextService>().GetVariableValue<string>("SessionID") + ".smkrz");
            simulation.Orchestrator.InvokeEndExercise();

            var replay = BehindTheChecks.LoadExercise(recorded, Mode.Replay);
            File.Delete(recorded);
            var service = replay.Container.Resolve<ISceneReplayService>();
            foreach (var pair in driven)
            {
                service.GoToIndex((float)pair.Key / service.LastReplayIndex);
                // The cars drive after the record in the frame: within a frame's drive of where they were recorded.
                var replayed = UnityEngine.Object.FindObjectsOfType<ReplayTrafficVehiclePlayer>().Select(car => car.transform.position).ToList();
                Assert.Equal(pair.Value.Count, replayed.Count);
                Assert.All(pair.Value, position => Assert.Contains(replayed, car => Vector3.Distance(car, position) < 0.25f));
            }
            Assert.NotEqual(driven.First().Value, driven.Last().Value);
            var crossing = UnityEngine.Object.FindObjectOfType<ReplayCrossingEntityPlayer>(true).transform;
            Assert.True(Vector3.Distance(walked.First().Value, walked.Last().Value) > 1f);
            // Not there before it was spawned
            service.GoToIndex(0f);
            Assert.False(crossing.gameObject.activeSelf);
            foreach (var pair in walked)
            {
                service.GoToIndex((float)pair.Key / service.LastReplayIndex);
                Assert.True(crossing.gameObject.activeSelf && Vector3.Distance(pair.Value, crossing.position) < 0.05f, "At index " + pair.Key + " the pedestrian is at " + crossing.position + ", not at " + pair.Value);
            }
            service.GoToIndex(1f);
            Assert.Equal(crashed, UnityEngine.Object.FindObjectOfType<ReplayTrafficCrashPlayer>().transform.GetChild(0).position);
        }

        [Fact]
        public void TheReplayedBackhoeLiftsItsArmAsItWasLiftedAndASeekShowsItsPartsWhereTheyWere()
        {
            var simulation = BehindTheChecks.LoadExercise("BackhoeLoaderPractice");
            var vehicle = simulation.Container.Resolve<IVehicleService>().MainVehicle;
            var record = simulation.Container.Resolve<IRecordService>();
            var dynamics = (Vehicle)vehicle.Dynamics;
            foreach (var controls in vehicle.Transform.root.GetComponentsInChildren<VehicleDynamics.Input.BaseInput>())
            {
                controls.enabled = false;
            }
            dynamics.GetInteriorComponent<IIgnitionController>().SetKeyStatus(IgnitionState.Ignite);
            Engine.Run(2);
            dynamics.GetInteriorComponent<IIgnitionController>().SetKeyStatus(IgnitionState.Drive);
            dynamics.GetInteriorComponent<IBackhoeLoader>().SetSeatPosition(BackhoeLoader.SeatPositionType.back);
            var arm = vehicle.Transform.GetComponentInChildren<BackhoeLoaderDescriptor>().ExcavatorBoomAxis;
            var rest = arm.rotation;
            var lifted = new Dictionary<int, Quaternion>();
            while (lifted.Count < 4)
            {
                // The pose that the frame's record takes, before the arm moves in it.
                if (record.CurrentIndex % 6 == 0)
                {
                    lifted[record.CurrentIndex] = arm.rotation;
                }
                dynamics.GetInteriorComponent<IExcavator>().SetBoomInput(1f);
                Engine.Run(1);
            }
            Assert.True(Quaternion.Angle(rest, lifted.Last().Value) > 1f);
            // Then moved to another spawn point and its arm swung, where it stays until the end.
            dynamics.GetInteriorComponent<IExcavator>().SetBoomInput(0f);
            simulation.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
            for (int frame = 0; frame < 30; frame++)
            {
                dynamics.GetInteriorComponent<IExcavator>().SetSwingInput(1f);
                Engine.Run(1);
            }
            dynamics.GetInteriorComponent<IExcavator>().SetSwingInput(0f);
            Engine.Run(20);
            var parts = BackhoeParts(vehicle.Transform.GetComponentInChildren<BackhoeLoaderDescriptor>()).Select(part => part.position).ToArray();
            var recorded = Path.Combine("Temp", "replay_" + simulation.Container.Resolve<IContextService>().GetVariableValue<string>("SessionID") + ".smkrz");
            simulation.Orchestrator.InvokeEndExercise();

            var replay = BehindTheChecks.LoadExercise(recorded, Mode.Replay);
            File.Delete(recorded);
            var service = replay.Container.Resolve<ISceneReplayService>();
            var replayed = service.GraphicVehicles[0].GetComponentInChildren<BackhoeLoaderDescriptor>().ExcavatorBoomAxis;
            foreach (var pair in lifted)
            {
                service.GoToIndex((float)pair.Key / service.LastReplayIndex);
                // Paused, the arm stays where the replay put it.
                Engine.Run(2);
                Assert.True(Quaternion.Angle(pair.Value, replayed.rotation) < 0.1f, "At index " + pair.Key + " the arm is at " + replayed.rotation.eulerAngles + ", not at " + pair.Value.eulerAngles);
            }

            // A seek from the start to the end, paused, shows each part where it was.
            service.GoToIndex(0f);
            service.GoToIndex(1f);
            Engine.Run(2);
            var shown = BackhoeParts(service.GraphicVehicles[0].GetComponentInChildren<BackhoeLoaderDescriptor>()).Select(part => part.position).ToArray();
            for (int i = 0; i < parts.Length; i++)
            {
                Assert.True(Vector3.Distance(parts[i], shown[i]) < 0.01f, "Part " + i + " is at " + shown[i] + ", not at " + parts[i]);
            }
        }

        /// <summary>The axes of a backhoe loader's arms, stabilizers and loader.</summary>
        private static Transform[] BackhoeParts(BackhoeLoaderDescriptor arms) => new[]
        {
            arms.ExcavatorSideshiftAxis, arms.ExcavatorSwingAxis, arms.ExcavatorBoomAxis, arms.ExcavatorStickAxis, arms.ExcavatorBucketAxis,
            arms.LoaderBoomAxis, arms.LoaderBucketAxis, arms.LeftStabilizerAxis, arms.RightStabilizerAxis,
        };

        [Fact]
        public void TheMinesPileThatTheLoaderDugReplaysAsItWasDugAndTheOtherZonesStayAsTheyWere()
        {
            var simulation = BehindTheChecks.LoadExercise("MinePractice");
            var start = Heights("LoaderSandPile");
            Keys.TurnTheKey();
            // The boom lowered into the pile, the bucket curled up through it: it digs the pile.
            Keys.Hold(KeyCode.Keypad8, 60);
            Keys.Hold(KeyCode.Keypad1, 40);
            Keys.Hold(KeyCode.Keypad2, 60);
            // Its last changes recorded (the zone tells them every half second).
            Engine.Run(60);
            var dug = Heights("LoaderSandPile");
            Assert.NotEqual(start, dug);
            var recorded = Path.Combine("Temp", "replay_" + simulation.Container.Resolve<IContextService>().GetVariableValue<string>("SessionID") + ".smkrz");
            simulation.Orchestrator.InvokeEndExercise();

            var replay = BehindTheChecks.LoadExercise(recorded, Mode.Replay);
            File.Delete(recorded);
            var service = replay.Container.Resolve<ISceneReplayService>();
            Assert.Equal(start, Heights("LoaderSandPile"));
            var roller = Heights("RollerZone");
            service.StartReplay(0f);
            Assert.True(Engine.RunUntil(() => !service.IsPlaying, service.LastReplayIndex + 10));
            Assert.Equal(dug, Heights("LoaderSandPile"));
            Assert.Equal(roller, Heights("RollerZone"));
        }

        /// <summary>The heights of the vertices of the tiles of the scene's deformable mesh zone named.</summary>
        internal static float[] Heights(string zone)
        {
            return UnityEngine.Object.FindObjectsOfType<DeformableMeshZone>().Single(z => z.name == zone).ArrayMesh.SelectMany(tile => tile.vertices.Select(v => v.y)).ToArray();
        }

        [Fact]
        public void TheReplayScreensControlsPlayPauseAndMoveTheReplayAndItsExitGoesBackToTheList()
        {
            var drive = Driven.Value;
            var replay = LoadReplay(drive);
            BehindTheChecks.RunTo(replay, SimulatorFsm.Replay);
            var service = replay.Container.Resolve<ISceneReplayService>();
            var screen = (AbstractHScreen)replay.Container.Resolve<IGUIService>().CurrentScreen;
            var controls = screen.GetComponentInChildren<HDES_Replay>();
            var header = screen.GetComponentInChildren<HDES_Replay_GeneralPanel>();
            var click = new PointerEventData(EventSystem.current);
            Assert.Equal(service.CurrentReplayHeader.Date, header.DateText.text);
            Assert.Equal("Ana Free", header.StudentNameText.text);
            Assert.Equal("00:00 / " + TimeUtils.GetTimeAsMMSString(service.LastReplayTime), controls.replayTime.text);

            controls.playButton.OnPointerClick(click);
            Engine.Run(30);
            Assert.True(service.IsPlaying && controls.pauseButton.gameObject.activeSelf && !controls.playButton.gameObject.activeSelf);
            Assert.Equal(30f / service.LastReplayIndex, controls.slider.normalizedValue, 3);
            controls.pauseButton.OnPointerClick(click);
            Engine.Run(5);
            Assert.Equal(30, service.CurrentReplayIndex);
            Assert.True(controls.playButton.gameObject.activeSelf);

            // The slider dragged to the middle: the replay is there, paused.
            controls.slider.OnPointerDown(click);
            controls.slider.value = 0.5f;
            controls.slider.OnPointerUp(click);
            Assert.False(service.IsPlaying);
            Assert.Equal(Mathf.RoundToInt(service.LastReplayIndex / 2f), service.CurrentReplayIndex);

            header.ExitSession.onClick.Invoke();
            Assert.True(replay.Run(600), replay.SimulatorFsm.ActiveStateName);
        }

        [Fact]
        public void TheInstructorStationsLocalReplayPlaysTheFileChosenInTheInstructorProductsReplayWhichReadsNoDataBusAndShowsItsTelemetryPanel()
        {
            var drive = Driven.Value;
            var replay = LoadReplay(drive, Mode.Instructor, SimulatorFsm.Instructor, new Param("Configuration_ProductModel", "SIMULATORPI"));
            var service = replay.Container.Resolve<ISceneReplayService>();

            Assert.IsType<ReplayDataBusService>(replay.Container.Resolve<IDataBusService>());
            var last = drive.Path.Last();
            service.GoToIndex((float)last.Key / service.LastReplayIndex);
            Assert.True(Vector3.Distance(last.Value, service.GraphicVehicles[0].transform.position) < 0.01f);

            // Its replay screen's telemetry panel, the truck's, shows the speed that the telemetry file gives the index.
            BehindTheChecks.RunTo(replay, SimulatorFsm.Replay);
            var line = File.ReadLines(drive.TelemetryFile).Last().Split(';');
            service.GoToIndex(float.Parse(line.Last()) / service.LastReplayIndex);
            Engine.Run(1);
            var panel = ((AbstractHScreen)replay.Container.Resolve<IGUIService>().CurrentScreen).GetComponentInChildren<HDES_PI_VehicleTelemetry>();
            Assert.NotNull(panel);
            Assert.Equal(string.Format("{0:0.00}", float.Parse(line[4], new CultureInfo("es-ES"))), panel.TruckPanel.BasicSliders.SpeedValueText.text);
        }

        [Fact]
        public void AMissingOrDamagedReplayFileFailsTheLoad()
        {
            var replay = BehindTheChecks.Boot(Mode.Replay);
            BehindTheChecks.ChooseReplay(replay, Path.Combine("Temp", "replay_none.smkrz"));
            Assert.True(Engine.RunUntil(() => replay.FailReason != null, 600));
            Assert.Contains("not found", replay.FailReason);

            var damaged = Path.Combine("Temp", "replay_damaged.smkrz");
            var bytes = File.ReadAllBytes(Driven.Value.ReplayFile);
            File.WriteAllBytes(damaged, bytes.Take(bytes.Length * 2 / 3).ToArray());
            replay = BehindTheChecks.Boot(Mode.Replay);
            BehindTheChecks.ChooseReplay(replay, damaged);
            Assert.True(Engine.RunUntil(() => replay.FailReason != null, 600));
            Assert.Contains("could not be read", replay.FailReason);
        }

        [Fact]
        public void TransformsSentCompressedAreRebuiltOnTheClientOncePositionCorrectionsReachedEachOfThem()
        {
            BehindTheChecks.Boot();
            var server = new TransformDataCompressor(5f, 20, 2f);
            var client = new TransformDataCompressor(5f, 20, 2f);
            var raw = Enumerable.Range(0, 20).Select(i => new TransformDataCompressor.RawTransformData
            {
                Id = (short)i, position = new Vector3(i, 1f, -i), rotation = Quaternion.Euler(0f, 4f * i, 0f),
            }).ToArray();
            void Batch()
            {
                Engine.Run(30);
                server.GetCompressedData(raw, out var compressed, out var correctors, out var timeStamp);
                Assert.Equal(10, correctors.Length);
                client.ProcessTransformsData(compressed, correctors, timeStamp);
            }

            Batch();
            Batch();
            raw[15].position += new Vector3(0.1f, 0f, -0.05f);
            Batch();

            foreach (var transform in raw)
            {
                var rebuilt = client.GetProcessedDataData[transform.Id];
                Assert.True(Vector3.Distance(transform.position, rebuilt.newPosition) < 0.01f, transform.Id + ": " + rebuilt.newPosition);
                Assert.True(Quaternion.Angle(transform.rotation, rebuilt.newRotation) < 2f, transform.Id + ": " + rebuilt.newRotation.eulerAngles);
            }
        }

        /// <summary>
        /// The replay list's file button (HCOM_SimulatorSessions.SelectReplayFile): the dialog cancelled leaves the list,
        /// the recording given to it (an input line) loads, with the telemetry file beside it.
        /// </summary>
        internal static Player LoadReplay(Drive drive, params Param[] overrides)
        {
            return LoadReplay(drive, Mode.Replay, SimulatorFsm.ReplayMenu, overrides);
        }

        /// <summary>
        /// Boots the start in the mode and, on its list (the replay list, or the instructor's simulators), chooses the
        /// recording with the local replay button (the file dialog cancelled first); runs until the replay is loaded.
        /// </summary>
        private static Player LoadReplay(Drive drive, Mode mode, string list, params Param[] overrides)
        {
            var replay = BehindTheChecks.Boot(mode, null, c => c.Bind<List<Param>>().WithId("overrideParams").FromInstance(overrides.ToList()));
            BehindTheChecks.RunTo(replay, list);
            var file = UnityEngine.Object.FindObjectOfType<HDES_SimulatorSessions>().LocalReplayButton;
            file.onClick.Invoke();
            Engine.Run(2);
            Assert.Equal(list, replay.SimulatorFsm.ActiveStateName);
            using (new KeyboardLines(new StringReader("file " + drive.ReplayFile)))
            {
                Engine.Run(1);
            }
            file.onClick.Invoke();
            Assert.Equal(Path.GetFullPath(drive.TelemetryFile), replay.Container.Resolve<IContextService>().GetVariableValue<string>("TelemetryFilePath"));
            Assert.True(Engine.RunUntil(() => replay.Ready || replay.FailReason != null, 1800) && replay.Ready, replay.FailReason);
            return replay;
        }

        /// <summary>
        /// The truck started in first gear and driven off, then the exercise ended: its replay and telemetry files, and
        /// where the truck was at the indexes recorded while it moved.
        /// </summary>
        private static Drive DriveTheTruck()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            var truck = player.Container.Resolve<IVehicleService>().MainVehicle;
            var record = player.Container.Resolve<IRecordService>();
            var dynamics = (Vehicle)truck.Dynamics;
            var input = dynamics.GetInteriorComponent<IVehicleInput>();
            // Driven through its components: the trainee's controls (which set the pedals and the key) are off.
            foreach (var controls in truck.Transform.root.GetComponentsInChildren<VehicleDynamics.Input.BaseInput>())
            {
                controls.enabled = false;
            }

            dynamics.GetInteriorComponent<IIgnitionController>().SetKeyStatus(IgnitionState.Ignite);
            Engine.Run(2);
            dynamics.GetInteriorComponent<IIgnitionController>().SetKeyStatus(IgnitionState.Drive);
            input.SetClutchPedal(1f);
            dynamics.GetInteriorComponent<IGearbox>().SetManualGear(1);
            dynamics.VehicleBase.data.Set(Channel.Input, InputData.Throttle, 6000);

            var drive = new Drive();
            var dipped = truck.Transform.GetComponentInChildren<VehicleLightsDescriptor>().BeamLights[0];
            drive.Fog = EnviroSky.instance.Weather.currentActiveWeatherPreset.fogDensity;
            for (int frame = 0; frame < 130; frame++)
            {
                input.SetClutchPedal(Mathf.Clamp01(1f - frame / 60f));
                // The dipped beam's switch, tapped on the keyboard halfway.
                UnityEngine.Input.SetKey(KeyCode.Alpha7, frame == 60 || frame == 61);
                Engine.Run(1);
                if (drive.DippedOn < 0 && dipped.enabled)
                {
                    drive.DippedOn = record.CurrentIndex - 1;
                }
                if ((record.CurrentIndex - 1) % 4 == 0)
                {
                    drive.Path[record.CurrentIndex - 1] = truck.Transform.position;
                }
            }

            Assert.True(Vector3.Distance(drive.Path.First().Value, drive.Path.Last().Value) > 1f);
            drive.FogDipped = EnviroSky.instance.Weather.currentActiveWeatherPreset.fogDensity;
            drive.LastIndex = record.CurrentIndex - 1;
            drive.NamedFor(player);
            player.Orchestrator.InvokeEndExercise();
            return drive;
        }

        internal class Drive
        {
            public readonly Dictionary<int, Vector3> Path = new Dictionary<int, Vector3>();
            public int LastIndex;
            public int DippedOn = -1;
            public float Fog;
            public float FogDipped;
            public string ReplayFile;
            public string TelemetryFile;

            /// <summary>Its files: the recording and telemetry that the start's LMS session writes in Temp.</summary>
            public Drive NamedFor(Player player)
            {
                var session = player.Container.Resolve<IContextService>().GetVariableValue<string>("SessionID");
                ReplayFile = System.IO.Path.Combine("Temp", "replay_" + session + ".smkrz");
                TelemetryFile = System.IO.Path.Combine("Temp", "telemetry_" + session + ".smkt");
                return this;
            }
        }
    }
}
