using System.Linq;
using Host;
using HutongGames.PlayMaker;
using TellaDor.PlayMaker.Actions;
using Rewired;
using SMKsocratesCOMDLL;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using UnityEngine;
using Engine = UnityEngine.StandIn.Engine;
using VehicleDynamics;
using VehiclePhysics;
using Xunit;

namespace Program.Tests
{
    public class ResultsTests
    {
        [Fact]
        public void ADriveWithDrivingErrorsAndAScriptedInfractionEndsWithThemCountedInTheResultsAtTheLmsAndCostsLicencePoints()
        {
            var player = BehindTheChecks.LoadExercise("DrivingTest");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            var infractions = player.Container.Resolve<IInfractionService>();
            var licence = player.Container.Resolve<IDriverLicenseService>();
            Assert.Equal(12, licence.LicensePoints);
            var car = Car(player);
            var gearbox = car.GetInteriorComponent<IGearbox>();

            // Started in first gear; moved off, shifted up, and to neutral with the throttle down (each shift lasts 0.2 s) and rolling on.
            car.GetInteriorComponent<IVehicleInput>().SetClutchPedal(1f);
            gearbox.SetManualGear(1);
            Engine.Run(12);
            StartEngine(car);
            MoveOff(car);
            gearbox.SetManualGear(2);
            Engine.Run(30);
            gearbox.SetManualGear(0);
            Engine.Run(70);
            Assert.Equal(0, infractions.Count(Category.Infraction));
            Assert.Equal(5, infractions.Count(Category.Praxis));
            var bar = Object.FindObjectOfType<TellaDor.HUD.HDES_IG_InfractionsBar>();
            Assert.Equal("x5", bar.counterError.text);
            Assert.Equal("x0", bar.counterInfraction.text);

            // The exercise's script declares its rule broken: a blip is not an infraction, a lasting one is, once.
            var rule = Object.FindObjectOfType<ContinuousInfraction>().GetComponent<PlayMakerFSM>().FsmVariables.FindFsmBool(ResultsPrefabs.IsInfraction);
            rule.Value = true;
            Engine.Run(3);
            rule.Value = false;
            Engine.Run(3);
            Assert.Equal(0, infractions.Count(Category.Infraction));
            rule.Value = true;
            Engine.Run(20);
            Assert.Equal(1, infractions.Count(Category.Infraction));
            Assert.Equal("x1", bar.counterInfraction.text);
            Assert.Equal(11, licence.LicensePoints);

            EndExercise(player);
            var statistics = player.Container.Resolve<IContextService>().CurrentExerciseStatistics;
            Assert.Equal("2", statistics["GEARSHIFTS"]);
            Assert.Equal("2", statistics["WRONG_GEARSHIFTS"]);
            Assert.True(float.Parse(statistics["DISTANCE_TRAVELED"]) > 0.005f);
            var history = player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().infractionHistoryLog;
            Assert.Equal(new[] { "004", "001", "001", "003", "002", "005" }, history.Select(log => log.InfractionErrorId));
            Assert.IsType<InfractionHistoryLog>(history.Last());
            var results = player.Container.Resolve<IContextService>().GetVariableValue<TellaDor.ExerciseResult>("ExerciseResults");
            Assert.Same(history, results.Infractions);
            Assert.Same(statistics, results.Statistics);
            var session = SocratesServer.Sessions.Last();
            Assert.Equal(6, session.Results.Descendants("INFRACTION_ERROR").Count());
            Assert.Equal(statistics["DISTANCE_TRAVELED"], session.Results.Element("DISTANCE_TRAVELED").Value);
            Assert.Equal("4", session.Calification);
            var shown = player.Container.Resolve<TellaDor.Configuration.IConfiguration>().ResultsParametersDB;
            Assert.Equal("1", shown.GetParamByID("RESULTS_INFRACTIONS").value);
            Assert.Equal("5", shown.GetParamByID("RESULTS_PRAXIS_ERROR").value);
        }

        [Fact]
        public void ACleanDriveReachesTheBusEachFrameAndEndsWithItsStatisticsAndNoInfraction()
        {
            var player = BehindTheChecks.LoadExercise("CarPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            var car = Car(player);
            var gearbox = car.GetInteriorComponent<IGearbox>();
            var input = car.GetInteriorComponent<IVehicleInput>();
            var bus = player.Container.Resolve<IDataBusService>();

            StartEngine(car);
            input.SetClutchPedal(1f);
            gearbox.SetManualGear(1);
            Engine.Run(15);
            MoveOff(car);
            Assert.Equal(1, bus.Read<int>(DataBusKey.Gear));
            Assert.True(bus.Read<float>(DataBusKey.RPM) > 0f && bus.Read<float>(DataBusKey.GasPedal) > 0f);
            Assert.True(bus.Read<float>(DataBusKey.DistanceTraveled) > 0f);

            car.VehicleBase.data.Set(Channel.Input, InputData.Throttle, 0);
            input.SetClutchPedal(1f);
            gearbox.SetManualGear(2);
            Engine.Run(15);
            MoveOff(car);
            float distance = bus.Read<float>(DataBusKey.DistanceTraveled);
            var breakdowns = player.Container.Resolve<IVehicleService>().MainVehicle.BreakdownController;
            breakdowns.Toogle(VehicleDynamics.Breakdown.Id.Puncture);
            breakdowns.RepairAll();

            EndExercise(player);
            Assert.Equal(0, player.Container.Resolve<IInfractionService>().Count(Category.Praxis));
            var statistics = player.Container.Resolve<IContextService>().CurrentExerciseStatistics;
            Assert.Equal("2", statistics["GEARSHIFTS"]);
            Assert.Equal("2", statistics["CLUTCHES"]);
            Assert.Equal("0", statistics["WRONG_GEARSHIFTS"]);
            Assert.Equal(distance, float.Parse(statistics["DISTANCE_TRAVELED"]), 3);
            Assert.True(float.Parse(statistics["DRIVING_TIME"]) > 0f && float.Parse(statistics["ACCUMULATED_CONSUMPTION"]) > 0f);
            Assert.True(float.Parse(statistics["GEAR_1_TIME"]) > 0.5f && float.Parse(statistics["GEAR_2_TIME"]) > 0.5f);
            var events = player.Container.Resolve<IContextService>().GetVariableValue<TellaDor.ExerciseResult>("ExerciseResults").Events;
            Assert.Contains(events, log => log is BreakdownHistoryLog && log.Id == "010" && log.Body == "Puncture");
            Assert.Contains(events, log => log is EventHistoryLog && log.Id == "026");
            var session = SocratesServer.Sessions.Last();
            Assert.Equal(events.Count, session.Results.Descendants("EVENT").Count());
            Assert.Empty(session.Results.Descendants("INFRACTION_ERROR"));
            Assert.Equal("10", session.Calification);
        }

        [Fact]
        public void AForkliftDrivenWithItsForksRaisedThenOverturnedFlagsBoth()
        {
            var player = BehindTheChecks.LoadExercise("ForkliftPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var bar = Object.FindObjectOfType<TellaDor.HUD.HDES_IG_InfractionsBar>();
            var history = player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().infractionHistoryLog;

            // Forks 0.3 m up, in drive (its shift over) and driven off: once over 10 km/h for a second, a praxis error.
            Keys.TurnTheKey();
            Keys.Hold(KeyCode.PageUp, 60);
            Keys.Hold(KeyCode.G, 15);
            Input.SetKey(KeyCode.W, true);
            Assert.True(Engine.RunUntil(() => bar.counterError.text == "x1", 600));
            Input.SetKey(KeyCode.W, false);

            // On its side: an overturn, an infraction.
            player.Container.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleTransform.Transform.rotation = Quaternion.Euler(0f, 0f, 90f);
            Assert.True(Engine.RunUntil(() => bar.counterInfraction.text == "x1", 30));
            Assert.Equal(new[] { "011", "008" }, history.Select(log => log.InfractionErrorId));
        }

        [Fact]
        public void TheForkliftsDeadMansPedalAndLiftSensorReachTheBusAndTheResultsStatisticsAtTheLms()
        {
            var player = BehindTheChecks.LoadExercise("ForkliftPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            var bus = player.Container.Resolve<IDataBusService>();

            // Started; the dead man's pedal held while the forks go up and the wheels are steered, then let go.
            Keys.TurnTheKey();
            Input.SetKey(KeyCode.RightShift, true);
            Keys.Hold(KeyCode.PageUp, 30);
            Assert.Equal(1f, bus.Read<float>(DataBusKey.DeadmanPedal));
            Keys.Hold(KeyCode.D, 20);
            Input.SetKey(KeyCode.RightShift, false);
            Engine.Run(2);
            Assert.Equal(0f, bus.Read<float>(DataBusKey.DeadmanPedal));
            var lift = bus.Read<float>(DataBusKey.LiftDisplacement);
            var steered = bus.Read<float>(DataBusKey.WheelEulerAngle);
            Assert.InRange(lift, 0.15f, 0.25f);
            Assert.Equal(120f, steered, 1); // to the full lock, 60 degrees, and back

            EndExercise(player);
            var statistics = player.Container.Resolve<IContextService>().CurrentExerciseStatistics;
            Assert.InRange(float.Parse(statistics["DEADMAN_PEDAL_TIME"]), 0.8f, 1f);
            Assert.Equal(lift, float.Parse(statistics["LIFT_DISPLACEMENT"]), 3);
            Assert.Equal(steered, float.Parse(statistics["DIRECTIVE_WHEEL_EULER"]), 1);
            var results = SocratesServer.Sessions.Last().Results;
            Assert.Equal(statistics["DEADMAN_PEDAL_TIME"], results.Element("DEADMAN_PEDAL_TIME").Value);
            Assert.Equal(statistics["LIFT_DISPLACEMENT"], results.Element("LIFT_DISPLACEMENT").Value);
        }

        [Fact]
        public void AForkliftsLoadsMovedShowOnTheResultsStatisticsRowAndAtTheLms()
        {
            var player = BehindTheChecks.LoadExercise("ForkliftPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            var bus = player.Container.Resolve<IDataBusService>();

            // At spawn point 5, facing the pallet: started, in drive and up to it until it is on the forks.
            player.Container.Resolve<IVehicleSpawnerService>().RequestSpawnAt(5);
            Keys.TurnTheKey();
            Keys.Hold(KeyCode.G, 15);
            Input.SetKey(KeyCode.W, true);
            Assert.True(Engine.RunUntil(() => bus.Read<float>(DataBusKey.CargosMoved) > 0f, 300));
            Input.SetKey(KeyCode.W, false);

            EndExercise(player);
            Assert.Equal("1", player.Container.Resolve<IContextService>().CurrentExerciseStatistics["CARGOS_MOVED"]);
            Assert.Equal("1", SocratesServer.Sessions.Last().Results.Element("CARGOS_MOVED").Value);
            // The results screen's Statistics row opens them.
            var row = Object.FindObjectsOfType<TellaDor.HUD.HWID_ResultsParameterHSelectionButton>().Single(button => button.DataObject is TellaDor.Configuration.ResultsParam group && group.key == "RESULTS_STATISTICS");
            row.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            var shown = Object.FindObjectOfType<TellaDor.HUD.HDES_Results>().GridLevel2.GetComponentsInChildren<TellaDor.HUD.HWID_ResultsParameterHSelectionButton>();
            Assert.Equal(new[] { "Cargas movidas 1.00" }, shown.Select(line => line.ButtonTitle.text + " " + line.SelectionValueLabel.text));
        }

        [Fact]
        public void AHaulerParkedWithItsBodyRaisedFlagsIt()
        {
            var player = BehindTheChecks.LoadExercise("QuarryHaulTruckPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var bar = Object.FindObjectOfType<TellaDor.HUD.HDES_IG_InfractionsBar>();

            // In neutral, its parking brake on (which latches), started and its body raised: a praxis error.
            Keys.Tap(KeyCode.N);
            Keys.Tap(KeyCode.Space);
            Keys.TurnTheKey();
            Keys.Hold(KeyCode.KeypadPlus, 60);
            Assert.Equal("x1", bar.counterError.text);
            Assert.Equal("014", player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().infractionHistoryLog.Single().InfractionErrorId);
        }

        [Fact]
        public void ASnowPloughDrivenOver5KmhWithItsRotatingLightsOffFlagsIt()
        {
            var player = BehindTheChecks.LoadExercise("SnowPlowPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var bar = Object.FindObjectOfType<TellaDor.HUD.HDES_IG_InfractionsBar>();
            var plough = Car(player);

            // Started, in first gear and moved off, its rotating lights off: once over 5 km/h, a praxis error.
            StartEngine(plough);
            plough.GetInteriorComponent<IVehicleInput>().SetClutchPedal(1f);
            plough.GetInteriorComponent<IGearbox>().SetManualGear(1);
            Engine.Run(15);
            MoveOff(plough);
            Assert.True(Engine.RunUntil(() => bar.counterError.text == "x1", 300));
            Assert.True(plough.VehicleRigidbody.SpeedInKilometersPerHour() > 5f);
            Assert.Equal("018", player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().infractionHistoryLog.Single().InfractionErrorId);
        }

        [Fact]
        public void TheQuarrysExerciseShowsItsTimerAndErrorsOnItsBarAndItsTimeAndCountsOnTheResults()
        {
            var player = BehindTheChecks.LoadExercise("QuarryPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var bar = Object.FindObjectOfType<TellaDor.HUD.HDES_IG_InfractionsBar>();
            var timer = Object.FindObjectOfType<TellaDor.HUD.HDES_IG_Timer>();

            // Started in neutral, the throttle held: a free acceleration, a praxis error.
            Keys.Tap(KeyCode.N);
            Keys.TurnTheKey();
            Keys.Hold(KeyCode.W, 120);
            Assert.True(Engine.RunUntil(() => bar.counterError.text == "x1", 120));
            Assert.Equal("003", player.Container.Resolve<TellaDor.EventLog.EventHistoryLogger>().infractionHistoryLog.Single().InfractionErrorId);
            Assert.Equal("29", timer.tenMinute.text + timer.unitMinute.text);

            EndExercise(player);
            var results = Object.FindObjectOfType<TellaDor.HUD.HDES_ResultsParamDescription>();
            Assert.Equal(new[] { "30 MINUTOS", "x0", "x1" }, new[] { results.DescriptionsRowExerciseTimeText.text, results.InfractionText.text, results.PraxisErrorText.text });
        }

        [Fact]
        public void AnExercisesScriptReadsTheClutchTheWeatherAndTheKeyAndSeesTheTrainees()
        {
            // The exercise's script: states of the exercise FSM (its prefab), run through the start's container.
            var player = BehindTheChecks.Boot();
            var script = Resources.Load<GameObject>("ExerciseFSM").GetComponent<PlayMakerFSM>().Fsm;
            script.AddState("Script", new GetClutchLevel { ClutchLevel = new FsmFloat("Clutch"), everyFrame = true },
                new OnEnvironmentChange { Change = FsmEvent.GetFsmEvent("WEATHER") });
            script.AddState("Weather", new GetWiperNeeded { WiperNeeded = new FsmBool("Wipers") },
                new GetWeatherLightsNeeded { LightsNeeded = new FsmBool("WeatherLights") },
                new GetDayTimeLightsNeeded { LightsNeeded = new FsmBool("DayTimeLights") },
                new IgnitionStateAction { Ignite = FsmEvent.GetFsmEvent("IGNITE") });
            script.AddState("Ignited", new CheckVehicleSpeedInfraction
            {
                vehicleSpeed = new FsmFloat("Speed"), roadSpeed = new FsmFloat("RoadSpeed"), minVehicleSpeed = 5f, minRoadSpeed = 30f,
                sendInfractionEvent = FsmEvent.GetFsmEvent("TOO_SLOW"),
            });
            script.AddState("TooSlow");
            script.AddTransition("Run", "SCRIPT", "Script");
            script.AddTransition("Script", "WEATHER", "Weather");
            script.AddTransition("Weather", "IGNITE", "Ignited");
            script.AddTransition("Ignited", "TOO_SLOW", "TooSlow");
            BehindTheChecks.EnterCpf(player, BehindTheChecks.FreeTrainee);
            BehindTheChecks.ChooseExercise(player, "CarPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.ExerciseConfirmation);
            player.SimulatorFsm.SendEvent(SimulatorFsm.Accept);
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise, 1800);
            var exercise = Object.FindObjectsOfType<PlayMakerFSM>().Single(fsm => fsm.Fsm.Name == "Exercise");
            var car = Car(player);

            exercise.SendEvent("SCRIPT");
            car.GetInteriorComponent<IVehicleInput>().SetClutchPedal(1f);
            Engine.Run(2);
            Assert.Equal(1f, exercise.FsmVariables.FindFsmFloat("Clutch").Value);

            player.Container.Resolve<TellaDor.Services.EnvironmentService.IEnvironmentService>().SetModifier(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.RAINY);
            Assert.Equal("Weather", exercise.ActiveStateName);
            Assert.True(exercise.FsmVariables.FindFsmBool("Wipers").Value && exercise.FsmVariables.FindFsmBool("WeatherLights").Value);
            Assert.False(exercise.FsmVariables.FindFsmBool("DayTimeLights").Value);

            car.GetInteriorComponent<IIgnitionController>().SetKeyStatus(IgnitionState.Ignite);
            Engine.Run(1);
            Assert.Equal("Ignited", exercise.ActiveStateName);

            exercise.FsmVariables.FindFsmFloat("RoadSpeed").Value = 50f;
            exercise.FsmVariables.FindFsmFloat("Speed").Value = 30f;
            Engine.Run(1);
            Assert.Equal("Ignited", exercise.ActiveStateName);
            exercise.FsmVariables.FindFsmFloat("Speed").Value = 10f;
            Engine.Run(1);
            Assert.Equal("TooSlow", exercise.ActiveStateName);
        }

        /// <summary>The car, driven by the test through its components: the trainee's controls (the input hosts, which
        /// set the pedals and the key each step) are switched off.</summary>
        private static Vehicle Car(Host.Player player)
        {
            var vehicle = player.Container.Resolve<IVehicleService>().MainVehicle;
            foreach (var controls in vehicle.Transform.root.GetComponentsInChildren<VehicleDynamics.Input.BaseInput>())
            {
                controls.enabled = false;
            }

            return (Vehicle)vehicle.Dynamics;
        }

        private static void StartEngine(Vehicle car)
        {
            var ignition = car.GetInteriorComponent<IIgnitionController>();
            ignition.SetKeyStatus(IgnitionState.Ignite);
            Engine.Run(2);
            ignition.SetKeyStatus(IgnitionState.Drive);
            Engine.Run(2);
        }

        /// <summary>Half throttle, and the clutch let out over a second.</summary>
        private static void MoveOff(Vehicle car)
        {
            var input = car.GetInteriorComponent<IVehicleInput>();
            car.VehicleBase.data.Set(Channel.Input, InputData.Throttle, 5000);
            for (int i = 0; i <= 10; i++)
            {
                input.SetClutchPedal(1f - i / 10f);
                Engine.Run(6);
            }
        }

        /// <summary>The trainee's Escape: the exercise ends, its results go to the LMS and the results are shown.</summary>
        private static void EndExercise(Host.Player player)
        {
            ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI").SetButtonValue("EscapePressed", true);
            BehindTheChecks.RunTo(player, SimulatorFsm.Results, 600);
        }
    }
}
