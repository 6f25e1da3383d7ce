using System.Linq;
using Host;
using Rewired;
using SMKsocratesCOMDLL;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Infraction;
using TellaDor.Services.TrainingManager;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using static Program.Tests.Keys;

namespace Program.Tests
{
    public class HudTests
    {
        [Fact]
        public void TheLoginScreensCpfDigitsLogTheTraineeInAndTheMainMenuShowsTheTrainee()
        {
            var player = BehindTheChecks.Boot();
            // Each digit reads 0 and shows its arrows only while selected; a CPF with zeros typed shows them.
            BehindTheChecks.RunTo(player, SimulatorFsm.LoginMenu);
            Engine.Run(2);
            var digits = Digits(Screen(player));
            Assert.All(digits, digit => Assert.Equal("0", digit.numberLabel.text));
            TypeCpf(player, "50392817460", false);
            Assert.Equal("50392817460", string.Concat(digits.Select(digit => digit.numberLabel.text)));
            Assert.Equal(new[] { digits.Last() }, digits.Where(digit => digit.arrowGroup.activeSelf));
            var login = TypeCpf(player, BehindTheChecks.FreeTrainee);
            Assert.Equal("Acceso al simulador", login.transform.Find("Title").GetComponent<Text>().text);
            Assert.Equal("GP_ProductLogo", login.GetComponentInChildren<HProductLogo>().GetComponent<Image>().sprite.name);

            BehindTheChecks.RunTo(player, SimulatorFsm.MainMenu);
            var student = Screen(player).GetComponentInChildren<HDES_StudentInfo>();
            Assert.Equal("Ana Free", student.studentName.text);
            Assert.Equal("Mujer", student.gender.text);
            Engine.Run(1);
            Assert.True(login == null);
            Screen(player).GetComponentInChildren<HDES_MainMenu>().DisconnectSelectable.GetComponent<HButton>().OnSelect(new BaseEventData(EventSystem.current));
            Assert.Equal("Cerrar la sesión del alumno", Screen(player).GetComponentInChildren<HCOM_ParameterDescription>().ParamDescription.text);
        }

        [Fact]
        public void AScheduledTraineesConfirmationShowsTheTraineeAndTheExercisesParametersInWords()
        {
            var player = BehindTheChecks.Boot();
            TypeCpf(player, "22222222222");

            BehindTheChecks.RunTo(player, SimulatorFsm.ExerciseConfirmation);
            var student = Screen(player).GetComponentInChildren<HDES_StudentInfo>();
            Assert.Equal(new[] { "Bruno Scheduled", "31", "Hombre" }, new[] { student.studentName.text, student.age.text, student.gender.text });
            var rows = Screen(player).GetComponentsInChildren<HDES_InfoParam>().ToDictionary(row => row.m_Title.text, row => row.transform.Find("m_value").GetComponent<Text>().text);
            Assert.Equal("Día", rows["Hora del día"]);
            Assert.Equal("Este", rows["Dirección del viento"]);
        }

        [Fact]
        public void TheParametersChosenAreConfirmedOnTheirScreenAndTheExerciseRunsOnTheirTime()
        {
            var player = BehindTheChecks.Boot();
            TypeCpf(player, BehindTheChecks.FreeTrainee);
            BehindTheChecks.RunTo(player, SimulatorFsm.MainMenu);
            // A row for each parameter that the free practice offers more than one value for; the description tells each value chosen.
            var menu = Screen(player).GetComponentInChildren<HCOM_FreePracticeMenu>();
            var description = Screen(player).GetComponentInChildren<HCOM_ParameterDescription>();
            Assert.Equal(new[] { "WEIGHT_CHARGE", "WEATHER_TYPE", "BLIND_SPOT_SENSOR", "BREATHALYZER_LEVEL", "TIREDNESS_LEVEL", "SESSION_TIME" },
                menu.MenuGrid.GetComponentsInChildren<HWID_ExerciseParameterHSelectionButton>().Select(row => row.name.Substring("Param_".Length)));
            // A row clicked tells its value; its > steps to the value chosen, its < back.
            var row = BehindTheChecks.ChooseOnRow(menu, "WEATHER_TYPE", "SUNNY");
            Assert.Equal(new[] { "Soleado", "Cielo despejado" }, new[] { description.ParamTitle.text, description.ParamDescription.text });
            foreach (var (key, value, told, text) in new[] { ("WEATHER_TYPE", "RAINY", "Lluvia", "Lluvia de intensidad variable"), ("WEIGHT_CHARGE", "1.00", "Carga completa", "Carga completa"), ("SESSION_TIME", "3600", "60 minutos", "Ejercicio de una hora") })
            {
                row = BehindTheChecks.ChooseOnRow(menu, key, value);
                Assert.Equal(new[] { told, text, "< " + told + " >" }, new[] { description.ParamTitle.text, description.ParamDescription.text, row.SelectionValueLabel.text });
            }

            BehindTheChecks.Click(row.LeftArrowButton.gameObject);
            Assert.Equal(new[] { "30 minutos", "Ejercicio de media hora", "1800" }, new[] { description.ParamTitle.text, description.ParamDescription.text, menu.GetParameter("SESSION_TIME") });
            BehindTheChecks.Click(row.RightArrowButton.gameObject);

            var freePractice = Screen(player).GetComponentInChildren<HDES_MainMenu>().FreePracticeSelectable.gameObject;
            BehindTheChecks.Click(freePractice);
            Assert.Equal("Conducción libre por el escenario, sin objetivos.", description.ParamDescription.text);

            BehindTheChecks.RunTo(player, SimulatorFsm.ExerciseConfirmation);
            var rows = Screen(player).GetComponentsInChildren<HDES_InfoParam>().ToDictionary(row => row.m_Title.text, row => row.transform.Find("m_value").GetComponent<Text>().text);
            Assert.Equal(new[] { "60 minutos", "Testland", "Lluvia", "Carga completa" }, new[] { rows["Duración"], rows["Escenario"], rows["Meteorología"], rows["Carga"] });
            Click(Screen(player).GetComponentInChildren<HDES_ExerciseConfirm>().acceptButton.transform);

            BehindTheChecks.RunTo(player, "LoadExercise");
            var loading = Screen(player).GetComponentInChildren<HDES_Interlude>().messageLabel;
            Assert.True(Engine.RunUntil(() => loading.text.StartsWith("Loaded: "), 600), loading.text);
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise, 1800);
            Engine.Run(2);
            var timer = Screen(player).GetComponentInChildren<HDES_IG_Timer>();
            Assert.True(Engine.RunUntil(() => timer.unitSecond.text == "8", 200));
            Assert.Equal("59:58", timer.tenMinute.text + timer.unitMinute.text + ":" + timer.tenSecond.text + timer.unitSecond.text);
            // It rains and the truck's trailer is full (the context follows its cargo).
            Assert.Equal(EnvironmentParams.TWeather.RAINY, player.Container.Resolve<IEnvironmentService>().EnvironmentConfig.CurrentWeather);
            Assert.Equal("1.00", player.Container.Resolve<IContextService>().ModifiedExerciseParameteres["WEIGHT_CHARGE"]);
        }

        [Fact]
        public void TheTeachingPlanListsTheTraineesCoursesThenACoursesExercisesAndTheExerciseChosenIsConfirmed()
        {
            var player = BehindTheChecks.Boot();
            TypeCpf(player, "33333333333");
            BehindTheChecks.RunTo(player, SimulatorFsm.MainMenu);
            Click(Screen(player).GetComponentInChildren<HDES_MainMenu>().TeachingPlanSelectable);

            BehindTheChecks.RunTo(player, TeachingPlanFsm.Courses);
            var course = Screen(player).GetComponentInChildren<HButtonCourseAction>();
            Assert.Contains("Heavy vehicles", course.GetComponentsInChildren<Text>().Select(t => t.text));
            Assert.Contains("Cursos", Screen(player).GetComponentsInChildren<Text>().Select(t => t.text));
            Click(course);

            BehindTheChecks.RunTo(player, TeachingPlanFsm.CourseExercises);
            var exercise = Screen(player).GetComponentInChildren<HButtonExerciseAction>();
            Assert.Contains("Truck on the test track", exercise.GetComponentsInChildren<Text>().Select(t => t.text));
            Click(exercise);

            BehindTheChecks.RunTo(player, SimulatorFsm.ExerciseConfirmation);
            Assert.Equal("EX-1", player.Container.Resolve<IContextService>().GetVariableValue<string>("ExerciseID"));

            // Back: the main menu and the teaching plan are the trainee's as before.
            Click(Screen(player).GetComponentInChildren<HDES_ExerciseConfirm>().cancelButton.transform);
            BehindTheChecks.RunTo(player, SimulatorFsm.MainMenu);
            Assert.Equal("Carla Plan", Screen(player).GetComponentInChildren<HDES_StudentInfo>().studentName.text);
            var menu = Screen(player).GetComponentInChildren<HDES_MainMenu>();
            Assert.False(menu.FreePracticeSelectable.gameObject.activeSelf);
            Click(menu.TeachingPlanSelectable);
            BehindTheChecks.RunTo(player, TeachingPlanFsm.Courses);
            Assert.Contains("Heavy vehicles", Screen(player).GetComponentInChildren<HButtonCourseAction>().GetComponentsInChildren<Text>().Select(t => t.text));
        }

        [Fact]
        public void ATeachingPlansTrainingManagerExerciseIsConfirmedWithItsGoalsAndRunsFromTheTmFileThatTheLmsNames()
        {
            var player = BehindTheChecks.Boot();
            TypeCpf(player, "33333333333");
            BehindTheChecks.RunTo(player, SimulatorFsm.MainMenu);
            Click(Screen(player).GetComponentInChildren<HDES_MainMenu>().TeachingPlanSelectable);
            BehindTheChecks.RunTo(player, TeachingPlanFsm.Courses);
            Click(Screen(player).GetComponentInChildren<HButtonCourseAction>());
            BehindTheChecks.RunTo(player, TeachingPlanFsm.CourseExercises);
            Click(Screen(player).GetComponentsInChildren<HButtonExerciseAction>().Single(button => button.GetComponentsInChildren<Text>().Any(t => t.text == "Round the cones")));

            // The exercise is confirmed with its course and its goals.
            BehindTheChecks.RunTo(player, TeachingPlanFsm.Confirmation);
            var confirm = Screen(player).GetComponentInChildren<HDES_TeachingPlanConfirm>();
            Assert.Equal(new[] { "Heavy vehicles", "Round the cones", "Drive round each cone three times" }, new[] { confirm.courseText.text, confirm.exerciseText.text, confirm.descriptionText.text });
            var goal = confirm.gridGoals.GetComponentInChildren<HDES_InfoParam>();
            Assert.Equal(new[] { "Rodear cada cono", "3" }, new[] { goal.m_Title.text, goal.transform.Find("m_value").GetComponent<Text>().text });
            Click(confirm.acceptSelectable);
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise, 1800);

            // The exercise is the .tm's, with its goal and locutions, on the time that the LMS gave.
            var context = player.Container.Resolve<IContextService>();
            Assert.Equal(System.IO.Path.Combine(Application.streamingAssetsPath, "TrainingManager", "TM_PLAN_1", "TM_PLAN_1.tm"), context.GetVariableValue<string>("TMFilePath"));
            Assert.Equal("TM_PLAN_1", context.CurrentExerciseConfiguration.ExerciseTemplate.Id);
            Assert.Equal("3600", context.OriginalExerciseParameteres["SESSION_TIME"]);
            Assert.Equal("TM_PLAN_GOAL", player.Container.Resolve<ITrainingManagerGlobalService>().GetObjectives().Single().Alias);

            // Its goals in game, then its results, the LMS's end and the quit.
            Engine.Run(2);
            var shown = Object.FindObjectOfType<HDES_IG_GoalsPanel>().goals[0];
            Assert.Equal(new[] { "Rodear cada cono", "00/03" }, new[] { shown.goalName.text, shown.goalValue.text });
            ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<CustomController>("OnGUI").SetButtonValue("EscapePressed", true);
            BehindTheChecks.RunTo(player, SimulatorFsm.Results, 600);
            Assert.Equal("0", context.GetVariableValue<TellaDor.ExerciseResult>("ExerciseResults").Goals.Single().Achieved);
            Assert.True(SocratesServer.Sessions.Last().Ended);
            player.SimulatorFsm.SendEvent(SimulatorFsm.Accept);
            Assert.True(player.Run(60), player.SimulatorFsm.ActiveStateName);
        }

        [Fact]
        public void TheLoginMenusConfigurationButtonOpensTheProductsParametersAndItsAcceptGoesBack()
        {
            var player = BehindTheChecks.Boot();
            BehindTheChecks.RunTo(player, SimulatorFsm.LoginMenu);
            Click(Screen(player).GetComponentInChildren<HDES_LoginMenu>().configurationButton);

            BehindTheChecks.RunTo(player, "Configuration");
            var parameter = Screen(player).GetComponentInChildren<HWID_ConfigurationParameterHSelectionButton>();
            Assert.Equal("Idioma", parameter.ButtonTitle.text);
            Assert.Equal("< Español >", parameter.SelectionValueLabel.text);
            // Its > steps to the next value (the product offers one language: the same), stored and told.
            var told = new System.Collections.Generic.List<string>();
            player.Container.Resolve<TellaDor.QUAVIVEL.IEventHUB>().Subscribe<TellaDor.Configuration.ConfigurationParamValue>(value => told.Add(value.Value));
            BehindTheChecks.Click(parameter.RightArrowButton.gameObject);
            Assert.Equal(new[] { "es" }, told);
            Assert.Equal("es", Screen(player).GetComponentInChildren<HCOM_Configuration>().GetParameter("Configuration_Language"));

            Click(Screen(player).GetComponentInChildren<HDES_Configuration>().AcceptButton);
            Assert.Equal(SimulatorFsm.LoginMenu, player.SimulatorFsm.ActiveStateName);
        }

        [Fact]
        public void ALoginErrorIsShownInAPopupWhoseAcceptButtonGoesBackToTheLogin()
        {
            var player = BehindTheChecks.Boot();
            player.Container.Resolve<IContextService>().CurrentStudent.FingerprintTextFIR = "FIR-SOMEONE-ELSE";
            TypeCpf(player, BehindTheChecks.FreeTrainee);

            BehindTheChecks.RunTo(player, SimulatorFsm.LoginError);
            var popup = Object.FindObjectOfType<COM_Popup>();
            Assert.Contains("fingerprint does not match", popup.messageLabel.text);
            Assert.False(popup.cancelButton.activeSelf);
            popup.acceptButton.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));

            Assert.Equal(SimulatorFsm.LoginMenu, player.SimulatorFsm.ActiveStateName);
            Engine.Run(1);
            Assert.True(Object.FindObjectOfType<COM_Popup>() == null);
        }

        [Fact]
        public void TheRefusalOfTheLicenceChecksIsShownInAPopupWithoutAnswer()
        {
            var player = new Host.Player(Mode.Simulation, null);
            player.Boot();
            player.Run(600);

            var popup = Object.FindObjectOfType<COM_Popup>();
            Assert.StartsWith("ERROR: 34.2", popup.titleLabel.text);
            Assert.False(popup.acceptButton.activeSelf || popup.cancelButton.activeSelf);
        }

        [Fact]
        public void TheMonitorSettingsKeyOpensAPopupThatMovesTheMonitorAndWhoseCancelPutsItBack()
        {
            var player = BehindTheChecks.Boot();
            BehindTheChecks.RunTo(player, SimulatorFsm.LoginMenu);
            var monitor = player.Container.Resolve<IGUIService>().GetMonitors[0].GetComponent<RectTransform>();
            Tap(KeyCode.LeftWindows);

            var popup = Object.FindObjectOfType<MonitorSettingsPopup>();
            popup.positionX.value = 40f;
            popup.scaleY.value = 0.25f;
            Assert.Equal(40f, monitor.localPosition.x);
            Assert.Equal(1.25f, monitor.localScale.y);

            popup.cancelButton.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
            Assert.Equal(0f, monitor.localPosition.x);
            Assert.Equal(1f, monitor.localScale.y);
            Engine.Run(1);
            Assert.True(Object.FindObjectOfType<MonitorSettingsPopup>() == null);
        }

        [Fact]
        public void TheInfractionsOfTheDriveAppearInTheInGameFeedAndFadeAway()
        {
            var player = BehindTheChecks.LoadExercise();
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var feed = Screen(player).GetComponentInChildren<HDES_IG_MessagePanel>().verticalLayout.transform;

            player.Container.Resolve<IDataBusService>().Write(DataBusKey.Infraction, new InfractionEventData(InfractionId.WrongGearShift, Category.Praxis, 1, "RESULTS_PRAXIS_ERROR", 0f));

            Assert.Equal("Errores de praxis", feed.GetComponentInChildren<HDES_IG_MessagePanelPrefab>().message.text);
            Assert.True(Engine.RunUntil(() => feed.childCount == 0, 300));
        }

        [Fact]
        public void AMessageToTheInGameScreenShowsLocalisedInItsIndicationsPanelUntilItIsHidden()
        {
            var player = BehindTheChecks.LoadExercise();
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            var gui = player.Container.Resolve<IGUIService>();
            Engine.Run(2);
            var indications = Object.FindObjectOfType<HDES_IG_IndicationsPanel>();

            // What the orchestrator's progress and the scripts' locutions do: the message, then its hiding.
            gui.ShowMessage("RESULTS_PRAXIS_ERROR");
            Assert.Equal("Errores de praxis", indications.indicationText.text);
            Assert.Equal(1f, indications.indicationBody.alpha);
            gui.HideMessage();
            Assert.Equal(0f, indications.indicationBody.alpha);
        }

        [Fact]
        public void ThePopupOfTheSpawnIsShownWhileTheVehicleSpawns()
        {
            var player = BehindTheChecks.LoadExercise();

            player.Container.Resolve<StartSpawnSignal>().Fire();
            Assert.Equal("Spawning ...", Object.FindObjectOfType<COM_Popup>().messageLabel.text);
            player.Container.Resolve<EndSpawnSignal>().Fire();
            Engine.Run(1);
            Assert.True(Object.FindObjectOfType<COM_Popup>() == null);
        }

        [Fact]
        public void TheTrucksPanelsJoinTheInGameScreenAndShowItsSpeedRpmGearFuelAndCargoFromTheDrive()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var bus = player.Container.Resolve<IDataBusService>();
            var velocity = Object.FindObjectOfType<HDES_TP_Velocity>();
            Assert.NotNull(velocity.GetComponentInParent<HSCR_InGameScreen>());
            var cargo = Object.FindObjectOfType<HDES_IG_LoadPanel>().cargoInGamePanel.CargoPercent;
            Assert.Equal(1f, cargo.NumbersTen[5].color.a);

            Hold(KeyCode.K, 2);
            Hold(KeyCode.Return, 3);
            Input.SetKey(KeyCode.LeftShift, true);
            Hold(KeyCode.Alpha1, 2);
            Input.SetKey(KeyCode.W, true);
            Engine.Run(2);
            Input.SetKey(KeyCode.LeftShift, false);
            var rpm = Object.FindObjectOfType<HDES_TP_RPM>().RPMNeedle;
            var fuel = Object.FindObjectOfType<HDES_TP_Gasoline>().FuelNeedle;
            var gear = Object.FindObjectOfType<HDES_TP_Gear>();
            var shown = Engine.RunUntil(() => bus.Read<float>(DataBusKey.Velocity) > 5f
                && Shows(velocity.VelocityNeedle, bus.Read<float>(DataBusKey.Velocity)) && Shows(rpm, bus.Read<float>(DataBusKey.RPM)) && Shows(fuel, bus.Read<float>(DataBusKey.FillRate)), 300);
            Input.SetKey(KeyCode.W, false);

            Assert.True(shown);
            Assert.Equal(1f, gear.BigGear.Numbers[1].color.a);
            Assert.Equal(1f, gear.Manual.color.a);
        }

        [Fact]
        public void TheTrucksDashboardShowsTheSpeedLimitersIconAndSpeedOnceSetThenTheCruiseControls()
        {
            var player = BehindTheChecks.LoadExerciseWith("FreePractice", ("SPEED_LIMITER", "ACTIVATE"), ("CRUISE_SPEED", "ACTIVATE"));
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var lever = Object.FindObjectOfType<HDES_TP_OnboardTechnology>();
            Assert.NotNull(lever.GetComponentInParent<HSCR_InGameScreen>());
            int Speed(AbstractHComponentDescriptor.LedKilometer digits)
            {
                int Lit(Image[] row) => System.Array.FindIndex(row, digit => digit.color.a == 1f);
                return Lit(digits.NumbersHundred) * 100 + Lit(digits.NumbersTen) * 10 + Lit(digits.NumbersUnit);
            }

            // At a standstill the lever sets the limiter (F9 preselects it, Period sets it at its least, 30 km/h, then raises it).
            TurnTheKey();
            Tap(KeyCode.F9);
            Tap(KeyCode.Period);
            Tap(KeyCode.Period);
            Assert.Equal(new[] { 1f, 0f }, new[] { lever.LimiterImage.color.a, lever.CruiseControlImage.color.a });
            Assert.Equal(31f, player.Container.Resolve<IDataBusService>().Read<float>(DataBusKey.TargetSpeedInKmH));
            Assert.Equal(31, Speed(lever.LimiterSpeed));

            // F9 twice preselects the cruise control, Period sets it at its least: its icon and speed replace the limiter's.
            Tap(KeyCode.F9);
            Tap(KeyCode.F9);
            Tap(KeyCode.Period);
            Assert.Equal(new[] { 0f, 1f }, new[] { lever.LimiterImage.color.a, lever.CruiseControlImage.color.a });
            Assert.Equal(new[] { -111, 30 }, new[] { Speed(lever.LimiterSpeed), Speed(lever.CruiseControlSpeed) });
        }

        [Fact]
        public void TheInstructorsBackPanelShowsTheGearSpeedAndHandbrakeOfTheDriveAndIsDarkWhileTheEngineIsOff()
        {
            var player = BehindTheChecks.LoadExercise("FreePractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var bus = player.Container.Resolve<IDataBusService>();
            var panel = Object.FindObjectOfType<HDES_IG_InstructorPanel>();
            Assert.NotNull(panel.GetComponentInParent<HSCR_InGameScreen>());

            Input.SetKey(KeyCode.Space, true);
            Engine.Run(2);
            Assert.Equal(new[] { -1, -111, 0 }, Shown(panel));
            TurnTheKey();
            Assert.Equal(new[] { 0, 0, 1 }, Shown(panel));
            Input.SetKey(KeyCode.Space, false);
            Input.SetKey(KeyCode.LeftShift, true);
            Hold(KeyCode.Alpha1, 2);
            Input.SetKey(KeyCode.W, true);
            Engine.Run(2);
            Input.SetKey(KeyCode.LeftShift, false);
            Assert.True(Engine.RunUntil(() => bus.Read<float>(DataBusKey.Velocity) > 5f, 300));
            Input.SetKey(KeyCode.W, false);
            Engine.Run(1);
            Assert.Equal(new[] { 1, (int)bus.Read<float>(DataBusKey.Velocity), 0 }, Shown(panel));

            Tap(KeyCode.K);
            Assert.False(bus.Read<bool>(DataBusKey.EngineRunning));
            Assert.Equal(new[] { -1, -111, 0 }, Shown(panel));
        }

        [Fact]
        public void TheHaulersDashboardJoinsTheInGameScreenAndShowsItsRpmFuelLoadDumpBodyGrillsDryAndFailuresFromTheDrive()
        {
            var player = BehindTheChecks.LoadExercise("QuarryHaulTruckPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var bus = player.Container.Resolve<IDataBusService>();
            var rpm = Object.FindObjectOfType<HDES_EH5000_RPM>();
            Assert.NotNull(rpm.GetComponentInParent<HSCR_InGameScreen>());
            Object.FindObjectOfType<VehicleCargoContainer>().SetCargo(50000f);

            Hold(KeyCode.N, 2);
            Hold(KeyCode.Space, 2);
            Hold(KeyCode.K, 2);
            Hold(KeyCode.Return, 3);
            Engine.Run(150);
            Assert.Equal(1f - bus.Read<float>(DataBusKey.RPM) / 1900f, rpm.RPMMask.fillAmount, 3);
            Assert.True(bus.Read<float>(DataBusKey.RPM) > 700f);
            Assert.Equal("50", Object.FindObjectOfType<HDES_EH5000_Load>().fillRate.text);
            var fuel = Object.FindObjectOfType<HDES_EH5000_Needles>().fuelNeedleON;
            Assert.True(Engine.RunUntil(() => Shows(fuel, bus.Read<float>(DataBusKey.FillRate)), 300));

            var body = Object.FindObjectOfType<HDES_EH5000_Dump>().DumpUp;
            Assert.Equal(0f, body.color.a);
            Hold(KeyCode.KeypadPlus, 2);
            Assert.Equal(1f, body.color.a);
            Tap(KeyCode.CapsLock);
            Assert.Equal(1f, Object.FindObjectOfType<HDES_EH5000_GrillDry>().GrillDry.color.a);

            // The instructor's key of a failure of its own, high coolant temperature, lights its lamp.
            var coolant = Object.FindObjectOfType<HDES_EH5000_Failures>().coolingLiquidOverheatingRed;
            Assert.Equal(0f, coolant.color.a);
            Tap(KeyCode.F11);
            Assert.Equal(1f, coolant.color.a);
        }

        [Fact]
        public void TheExcavatorsDashboardBarsShowItsOilPressuresAndTemperaturesOnceTheContactIsGiven()
        {
            var player = BehindTheChecks.LoadExercise("ExcavatorPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var indicators = Object.FindObjectOfType<HDES_EX5500_Indicators>();
            Assert.NotNull(indicators.GetComponentInParent<HSCR_InGameScreen>());

            Tap(KeyCode.K);
            Engine.Run(130);

            // After the lamp test each bar's mask leaves its value (a plausible 0.5 to 0.6) lit.
            foreach (var bar in new[] { indicators.oilPressureBar, indicators.oilHydrPressureBar, indicators.coolingLiqBar, indicators.oilTemperatureBar })
            {
                Assert.InRange(bar.BarMask.fillAmount, 0.4f, 0.5f);
            }
        }

        [Fact]
        public void TheDozersDashboardShowsItsFastIdleFromItsHandAcceleratorAndItsDeceleratorSlowsItsTracks()
        {
            var player = BehindTheChecks.LoadExercise("DozerPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var bus = player.Container.Resolve<IDataBusService>();
            var idle = Object.FindObjectOfType<HDES_BDZP_RabbitTurtleMode>();
            Assert.NotNull(idle.GetComponentInParent<HSCR_InGameScreen>());
            Hold(KeyCode.K, 2);
            Hold(KeyCode.Return, 150);

            Input.SetKey(KeyCode.KeypadMultiply, true);
            Input.SetKey(KeyCode.W, true);
            Engine.Run(120);
            Assert.Equal(1f, bus.Read<float>(DataBusKey.IdleControl));
            Assert.Equal(1f, idle.FastMode.color.a);
            Assert.Equal(0f, idle.SlowMode.color.a);
            var speed = bus.Read<float>(DataBusKey.Velocity);
            Input.SetKey(KeyCode.LeftShift, true);
            Engine.Run(120);
            Assert.Equal(1f, bus.Read<float>(DataBusKey.Decelerator));
            Assert.True(bus.Read<float>(DataBusKey.Velocity) < speed * 0.5f);

            Input.SetKey(KeyCode.LeftShift, false);
            Input.SetKey(KeyCode.W, false);
            Input.SetKey(KeyCode.KeypadMultiply, false);
            Input.SetKey(KeyCode.KeypadDivide, true);
            var lowered = Engine.RunUntil(() => bus.Read<float>(DataBusKey.IdleControl) < 0.5f, 300);
            Input.SetKey(KeyCode.KeypadDivide, false);
            Engine.Run(2);
            Assert.True(lowered);
            Assert.Equal(1f, idle.SlowMode.color.a);
            Assert.Equal(0f, idle.FastMode.color.a);
        }

        [Fact]
        public void TheWeatherAndDaytimeIconsOfTheInGameScreenAndOfTheWheelLoadersDashboardFollowTheEnvironment()
        {
            var player = BehindTheChecks.LoadExercise("WheelLoaderPractice");
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            Engine.Run(2);
            var environment = player.Container.Resolve<IEnvironmentService>();
            environment.SetModifier(EnvironmentParams.TWeather.RAINY);
            environment.SetModifier(EnvironmentParams.TDaytime.NIGHT);
            Engine.Run(2);

            var icons = Object.FindObjectOfType<HDES_IG_WeatherAndTime>();
            Assert.Equal("IG_RainIcon", icons.weatherIcon.sprite.name);
            Assert.Equal("IG_Hour_4", icons.timeIcon.sprite.name);
            var dashboard = Object.FindObjectOfType<HDES_LSP_WeatherAndDayTime>();
            Assert.Equal("RAINY", dashboard.CurrentWeatherImage.sprite.name);
            Assert.Equal("NIGHT", dashboard.CurrentDayTimeImage.sprite.name);
        }

        [Theory]
        [InlineData("PickupPractice")]
        [InlineData("BusPractice")]
        public void TheParkingSensorShowsInReverseTheSideAndDistanceOfAPostBehindAndBeepsAndGoesOffOver10Kmh(string exercise)
        {
            // The trainee chose the parking sensor in the exercise's options.
            var player = BehindTheChecks.LoadExerciseWith(exercise, ("PARKING_SENSOR", "ACTIVATE"));
            BehindTheChecks.RunTo(player, SimulatorFsm.Exercise);
            var perception = (Component)player.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.PerceptionController;
            var point = perception.transform.Find("leftParkingPoint");
            var post = new GameObject("Post").AddComponent<BoxCollider>();
            post.size = new Vector3(0.4f, 2f, 0.2f);
            post.transform.rotation = point.rotation;
            post.transform.position = point.position + point.forward * 1.65f;

            // The trainee starts the engine and puts the reverse gear in.
            Hold(KeyCode.K, 2);
            Hold(KeyCode.Return, 3);
            Input.SetKey(KeyCode.LeftShift, true);
            Hold(KeyCode.R, 2);
            Input.SetKey(KeyCode.LeftShift, false);

            var panel = Object.FindObjectOfType<HDES_IG_ParkingSensorPanel>();
            Assert.Equal("IG_IconParkingSensorOn", panel.LeftSensorImage.sprite.name);
            Assert.Equal("IG_IconParkingSensorOff", panel.RightSensorImage.sprite.name);
            Assert.Equal("TP_1", panel.UnitDistanceImage.sprite.name);
            Assert.Equal("TP_5", panel.DecimalDistanceImage.sprite.name);
            var beep = Object.FindObjectOfType<TellaDor.Services.Audio.Managers.ParkingSensorAudioManager>().gameObject;
            Assert.Contains(TellaDor.Services.Audio.AudioConstants.Event.Sensor_Park_On.Id, AudioTests.Playing(beep));

            // Reversing over 10 km/h (the post out of the way), then 2 m from the post: the sensor is off, its panel slides out.
            post.transform.position += Vector3.up * 100f;
            Input.SetKey(KeyCode.W, true);
            var fast = Engine.RunUntil(() => Mathf.Abs(player.Container.Resolve<IDataBusService>().Read<float>(DataBusKey.Velocity)) > 12f, 600);
            post.transform.position = point.position + point.forward * 2f;
            Engine.Run(2);
            Input.SetKey(KeyCode.W, false);
            Assert.True(fast);
            Assert.DoesNotContain(TellaDor.Services.Audio.AudioConstants.Event.Sensor_Park_On.Id, AudioTests.Playing(beep));
            Assert.Equal(-1f, panel.ParkingSensorHeader.GetComponent<Animation>()["sliding_parkingSensor"].speed);
        }

        private static AbstractHScreen Screen(Host.Player player)
        {
            return (AbstractHScreen)player.Container.Resolve<IGUIService>().CurrentScreen;
        }

        /// <summary>The instructor's back panel: its lit gear, its lit km/h digits (-111 when none) and its handbrake lamp.</summary>
        private static int[] Shown(HDES_IG_InstructorPanel panel)
        {
            int Lit(Image[] digits) => System.Array.FindIndex(digits, digit => digit.gameObject.activeSelf);
            return new[] { Lit(panel.littleGear.Numbers), Lit(panel.velocity.NumbersHundred) * 100 + Lit(panel.velocity.NumbersTen) * 10 + Lit(panel.velocity.NumbersUnit), panel.handBrake.gameObject.activeSelf ? 1 : 0 };
        }

        /// <summary>The needle points at the value (within a degree).</summary>
        private static bool Shows(AbstractHComponentDescriptor.Needle needle, float value)
        {
            var angle = needle.MinValueRotation + (needle.MaxValueRotation - needle.MinValueRotation) / (needle.MaxValue - needle.MinValue) * (Mathf.Clamp(value, needle.MinValue, needle.MaxValue) - needle.MinValue);
            return Mathf.Abs(Mathf.DeltaAngle(needle.Pivot.localEulerAngles.z, angle)) < 1f;
        }

        private static void Click(Component button)
        {
            button.GetComponent<HButton>().OnPointerClick(new PointerEventData(EventSystem.current));
        }

        /// <summary>
        /// The trainee selects each digit of the login screen's CPF (a click), moves it up from the number it shows to the
        /// CPF's, and submits the last one.
        /// </summary>
        private static AbstractHScreen TypeCpf(Host.Player player, string cpf, bool submit = true)
        {
            BehindTheChecks.RunTo(player, SimulatorFsm.LoginMenu);
            Engine.Run(2);
            var login = Screen(player);
            var digits = Digits(login);
            for (int i = 0; i < cpf.Length; i++)
            {
                BehindTheChecks.Click(digits[i].gameObject);
                for (int up = (cpf[i] - '0' - digits[i].number + 10) % 10; up > 0; up--)
                {
                    digits[i].OnMove(new AxisEventData(EventSystem.current) { moveDir = MoveDirection.Up });
                }
            }

            if (submit)
            {
                digits.Last().OnSubmit(new BaseEventData(EventSystem.current));
            }

            return login;
        }

        private static HUD_E_CPFDigit[] Digits(AbstractHScreen login)
        {
            return login.GetComponentInChildren<HDES_CPFDigits>().grid.GetComponentsInChildren<HUD_E_CPFDigit>();
        }
    }
}
