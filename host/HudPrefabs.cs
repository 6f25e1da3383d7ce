using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Host.Parts;

namespace Host
{
    /// <summary>
    /// The HUD's Unity assets in their plainest working form: the text assets of src/Assets/Resources (the GUI manager
    /// configuration), the screen prefabs of that configuration (each with its HSCR_ screen and the HDES_ descriptors of
    /// its parts), its popups, the widgets of its lists and the blank sprites of its atlases. A part is an object holding
    /// the descriptor; what the descriptor's fields reference (labels, images, buttons, groups, needles, bars...) is made
    /// under it, one object per field, as the prefab's author would have laid it out.
    /// </summary>
    public static class HudPrefabs
    {
        /// <summary>How many objects an array or a list of a descriptor holds (digits, bars, rows).</summary>
        private const int Rows = 10;

        /// <summary>How deep the objects that fields reference are made (a widget inside a descriptor...).</summary>
        private const int MaxDepth = 3;

        private static readonly Assembly Program = typeof(AbstractHScreen).Assembly;

        public static void Build(IConfiguration configuration)
        {
            RegisterResources(Path.Combine(Player.FindRoot(), "src", "Assets", "Resources"));
            var building = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                BuildScreens(configuration.ProductModel.IsPI);
                BuildPopups();
                BuildWidgets();
                Sprites("HUD/Atlases/HUD_ProductAtlas", configuration.ProductModel.ProductLogoFileName);
                Sprites("HUD/Atlases/HUD_VehiclesAndScenesAtlas", configuration.OriginalSimParametersDB.Parameters.SelectMany(p => p.Values ?? new ExerciseParamValue[0]).Select(v => v.Icon).ToArray());
            }
            finally
            {
                Engine.BuildingAsset = building;
            }
        }

        /// <summary>The files of a Resources folder, as text assets under their path without extension.</summary>
        private static void RegisterResources(string folder)
        {
            foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                var path = Path.ChangeExtension(Path.GetRelativePath(folder, file), null).Replace('\\', '/');
                Resources.Register(path, new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) });
            }
        }

        /// <summary>The screens; the instructor product's replay screen holds the telemetry's frame too (as its events panel does).</summary>
        private static void BuildScreens(bool instructorProduct)
        {
            Screen<HSCR_BlackEmptyScreen>("SplashScreen");
            Screen<HSCR_EmptyScreen>("EmptyScreen");
            var loading = Screen<HSCR_InterludeScreen>("LoadingSimulatorScreen", typeof(HDES_Interlude));
            Logo(loading);
            Screen<HSCR_InterludeScreen>("InteropInterludeScreen", typeof(HDES_Interlude));
            Screen<HSCR_InterludeScreen>("InterludeScreen", typeof(HDES_Interlude));

            var login = Screen<HSCR_ChooseLoginOrDemo>("LoginScreen", typeof(HDES_LoginMenu), typeof(HDES_CPFDigits));
            login.GetComponent<HSCR_ChooseLoginOrDemo>().ShowMonitorBackground = true;
            var cpf = login.GetComponentInChildren<HDES_CPFDigits>(true);
            cpf.CPFConfirmReadEventName = SimulatorFsm.CpfRead;
            Label(login, "Title", "hud_login_title");
            FsmButton(login.GetComponentInChildren<HDES_LoginMenu>(true).configurationButton, "CONFIGURATION", "menu_configuration");
            FsmButton(login.GetComponentInChildren<HDES_LoginMenu>(true).updateButton, SimulatorFsm.Update, "menu_update");
            var configuration = Screen<HSCR_ConfigurationScreen>("ConfigurationScreen", typeof(HDES_Configuration)).GetComponentInChildren<HDES_Configuration>(true);
            FsmButton(configuration.AcceptButton, SimulatorFsm.Accept, "menu_accept");
            FsmButton(configuration.CancelButton, SimulatorFsm.Back, "menu_back");
            Logo(login);
            BuildCpfDigit();

            var menu = Screen<HSCR_FreePractice>("MainMenuScreen", typeof(HDES_MainMenu), typeof(HDES_FreePracticeMenu), typeof(HDES_StudentInfo));
            var mainMenu = menu.GetComponentInChildren<HDES_MainMenu>(true);
            var freePractice = menu.GetComponentInChildren<HDES_FreePracticeMenu>(true);
            mainMenu.FreePracticeSelectable = freePractice.AcceptButton;
            FsmButton(freePractice.AcceptButton, SimulatorFsm.Accept, "EXERCISE_FREE_PRACTICE");
            FsmButton(freePractice.CancelButton, SimulatorFsm.Exit, "menu_disconnect");
            FsmButton(mainMenu.TeachingPlanSelectable, "TEACHING_PLAN", "menu_teaching_plan");
            FsmButton(mainMenu.DisconnectSelectable, SimulatorFsm.Exit, "menu_disconnect");
            UnityEngine.Object.DestroyImmediate(mainMenu.transform.Find("FreePracticeSelectable").gameObject);
            var description = (HCOM_ParameterDescription)Fill(Child(menu, "ParameterDescription"), typeof(HCOM_ParameterDescription), 0);
            description.ParamDataButton.AddComponent<Text>();

            BuildTeachingPlan();

            var confirmation = Screen<HSCR_FreePractice>("ExerciseConfirmationScreen", typeof(HDES_ExerciseConfirm), typeof(HDES_StudentInfo));
            var confirm = confirmation.GetComponentInChildren<HDES_ExerciseConfirm>(true);
            FsmButton(confirm.acceptButton, SimulatorFsm.Accept, "menu_accept");
            FsmButton(confirm.cancelButton, SimulatorFsm.Back, "menu_back");
            Fill(Prefab("XMLParamsInfoButton"), typeof(HDES_InfoParam), 0);

            var results = Screen<HSCR_FreePractice>("ResultsScreen", typeof(HDES_Results), typeof(HDES_ResultsParamDescription), typeof(HDES_StudentInfo));
            FsmButton(results.GetComponentInChildren<HDES_Results>(true).AcceptButton, SimulatorFsm.Accept, "menu_accept");

            Screen<HSCR_Empty>("ReplayMenuScreen", typeof(HDES_SimulatorSessions));
            Screen<HSCR_Empty>("InstructorMenuScreen", typeof(HDES_SimulatorSessions));
            Screen<HSCR_Empty>("SimulatorReplaysScreen", typeof(HDES_SimulatorReplays));
            var replay = Screen<HSCR_Empty>("ReplayScreen", typeof(HDES_Replay_GeneralPanel), typeof(HDES_Replay));
            if (instructorProduct)
            {
                TelemetryFrame(replay);
            }

            var inGame = Screen<HSCR_Empty>("InGameHUD", typeof(HDES_IG_Timer), typeof(HDES_IG_MessagePanel), typeof(HDES_IG_WeatherAndTime), typeof(HDES_IG_InfractionsBar), typeof(HDES_IG_MinimapPanel));
            var messages = inGame.GetComponentInChildren<HDES_IG_MessagePanel>(true);
            UnityEngine.Object.DestroyImmediate(messages.messagePanelPrefab);
            messages.messagePanelPrefab = Prefab("IGMessagePanel");
            Fill(messages.messagePanelPrefab, typeof(HDES_IG_MessagePanelPrefab), 0);
            // The minimap: its root panel, where the icons go, is a square map of 200 x 200.
            inGame.GetComponentInChildren<HDES_IG_MinimapPanel>(true).RootPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 200f);
            BuildTruckDashboard();
            BuildMachineDashboards();
            BuildVehiclePanels();
            BuildGoalsPanel();
        }

        /// <summary>
        /// The goals panel of the in-game screen, shown in a Training Manager exercise: a row for each of its first
        /// goals, with the goal's name, its count and a check shown once it is reached.
        /// </summary>
        private static void BuildGoalsPanel()
        {
            var panel = Child(Screen<HSCR_Empty>("InGameGoalsPanel"), nameof(HDES_IG_GoalsPanel)).AddComponent<HDES_IG_GoalsPanel>();
            for (int i = 0; i < HDES_IG_GoalsPanel.MaxObjectives; i++)
            {
                var row = Child(panel.gameObject, "Goal" + i);
                panel.goals.Add(new UIGoal
                {
                    root = row, goalName = Child(row, "Name").AddComponent<Text>(), goalValue = Child(row, "Value").AddComponent<Text>(),
                    check = Child(row, "Check").AddComponent<Image>(),
                });
            }
        }

        /// <summary>
        /// The vehicle's panels of the in-game screen ("InGameScreen", HSCR_InGameScreen): the indications, the cargo's
        /// fill rate, the parking sensor, whose header and body slide in and out, and the back instrument panel of an
        /// instructor seated with the trainee (gear, speed and handbrake of the station's own vehicle).
        /// </summary>
        private static void BuildVehiclePanels()
        {
            var panels = Screen<HSCR_InGameScreen>("InGameScreen", typeof(HDES_IG_IndicationsPanel), typeof(HDES_IG_LoadPanel), typeof(HDES_IG_ParkingSensorPanel), typeof(HDES_IG_InstructorPanel));
            panels.GetComponentInChildren<HDES_IG_LoadPanel>(true).Data = HDES_IG_LoadPanel.DataType.PercentageOfCargoFilled;
            var parkingSensor = panels.GetComponentInChildren<HDES_IG_ParkingSensorPanel>(true);
            Sliding(parkingSensor.ParkingSensorHeader, "sliding_parkingSensor");
            Sliding(parkingSensor.ParkingSensorBody, "slidingBody_parkingSensor");
            Sprites("HUD/Atlases/HUD_InGameAtlas", new[] { "IG_IconParkingSensorOn", "IG_IconParkingSensorOff", "IG_-", "IG_CloudsIcon", "IG_HailIcon", "IG_FrostIcon", "IG_RainIcon", "IG_SunIcon", "IG_SnowIcon" }.Concat(Enumerable.Range(0, 10).Select(i => "TP_" + i)).Concat(Enumerable.Range(1, 4).Select(i => "IG_Hour_" + i)).ToArray());
        }

        private static void Sliding(Component part, string clipName)
        {
            var clip = new AnimationClip { name = clipName, length = 0.5f, legacy = true };
            part.gameObject.AddComponent<Animation>().AddClip(clip, clipName);
        }

        /// <summary>
        /// The teaching plan's screens: the trainee's courses, then the chosen course's exercises, each list in its grid
        /// (UIGrid) under its header, with a back button; the confirmation of a Training Manager exercise (its course,
        /// name and description, the grid of its goals) with its accept and back buttons.
        /// </summary>
        private static void BuildTeachingPlan()
        {
            var courses = Screen<HSCR_FreePractice>("TeachingPlanScreen", typeof(HDES_CoursesTeachingPlan)).GetComponentInChildren<HDES_CoursesTeachingPlan>(true);
            courses.GridGameObject = Grid(courses.GridGameObject);
            FsmButton(courses.BackButton, SimulatorFsm.Back, "menu_back");
            var exercises = Screen<HSCR_FreePractice>("TeachingPlanExercisesScreen", typeof(HDES_ExercisesTeachingPlan)).GetComponentInChildren<HDES_ExercisesTeachingPlan>(true);
            exercises.GridGameObject = Grid(exercises.GridGameObject);
            FsmButton(exercises.BackButton, SimulatorFsm.Back, "menu_back");
            var confirm = Screen<HSCR_FreePractice>("TeachingPlanConfirmationScreen", typeof(HDES_TeachingPlanConfirm), typeof(HDES_StudentInfo)).GetComponentInChildren<HDES_TeachingPlanConfirm>(true);
            FsmButton(confirm.acceptSelectable, SimulatorFsm.Accept, "menu_accept");
            FsmButton(confirm.cancelSelectable, SimulatorFsm.Back, "menu_back");
        }

        private static UIGrid Grid(VerticalLayoutGroup group)
        {
            var owner = group.gameObject;
            UnityEngine.Object.DestroyImmediate(group);
            return owner.AddComponent<UIGrid>();
        }

        /// <summary>
        /// The popups of the GUI manager configuration: the default one (title, message, accept and cancel buttons that
        /// answer with their signal), the small one that only tells (no buttons) and the monitor settings.
        /// </summary>
        private static void BuildPopups()
        {
            Dialog<COM_Popup>("DefaultPopup");
            var small = Prefab("DefaultBlockSmallPopup");
            small.AddComponent<SimplePopup>().messageLabel = Child(small, "messageLabel").AddComponent<Text>();

            var monitorSettings = Dialog<MonitorSettingsPopup>("MonitorSettingsPopup");
            foreach (var slider in new[] { monitorSettings.positionX, monitorSettings.positionY })
            {
                slider.minValue = -200f;
                slider.maxValue = 200f;
            }

            foreach (var slider in new[] { monitorSettings.scaleX, monitorSettings.scaleY })
            {
                slider.minValue = -0.5f;
                slider.maxValue = 0.5f;
            }
        }

        private static T Dialog<T>(string name) where T : SimplePopup
        {
            var popup = Prefab(name);
            var dialog = (T)Fill(popup, typeof(T), 0);
            Fill(dialog.acceptButton, typeof(HDialogButton), 0);
            ((HDialogButton)Fill(dialog.cancelButton, typeof(HDialogButton), 0)).DialogSignal = DIALOG_SIGNAL.CANCEL;
            return dialog;
        }

        /// <summary>The widgets of the lists (typeHudElements): a row of a remote simulator's session and of a replay.</summary>
        private static void BuildWidgets()
        {
            Fill(Prefab("SimulatorSessionButton"), typeof(HFsmPISessionButton), 0).GetComponent<HFsmPISessionButton>().fsmEvent = NetworkFsm.Connect;
            Fill(Prefab("ReplayButton"), typeof(HFsmPIReplays), 0);
            Fill(Prefab("ResultsParameterButton"), typeof(HWID_ResultsParameterHSelectionButton), 0);
            // A parameter's row: its < and > buttons step its value (their persistent calls, aimed at each copy's own row).
            var configuration = (HWID_ConfigurationParameterHSelectionButton)Fill(Prefab("ConfigurationParameterButton"), typeof(HWID_ConfigurationParameterHSelectionButton), 0);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(configuration.LeftArrowButton.onClick, configuration.LeftArrowClick);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(configuration.RightArrowButton.onClick, configuration.RightArrowClick);
            var exercise = (HWID_ExerciseParameterHSelectionButton)Fill(Prefab("ExerciseParameterButton"), typeof(HWID_ExerciseParameterHSelectionButton), 0);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(exercise.LeftArrowButton.onClick, exercise.LeftArrowClick);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(exercise.RightArrowButton.onClick, exercise.RightArrowClick);
            Fill(Prefab("TeachingPlanHeader"), typeof(HWID_ExerciseParamHUnselectableButton), 0);
            Fill(Prefab("CourseButton"), typeof(HButtonCourseAction), 0).GetComponent<HButtonCourseAction>().fsmEvent = "COURSE";
            Fill(Prefab("ExerciseButton"), typeof(HButtonExerciseAction), 0).GetComponent<HButtonExerciseAction>().fsmEvent = "EXERCISE";
        }

        /// <summary>
        /// The truck's dashboard on the HUD ("IGTruckPanel"): the panel that HSCR_InGameScreen adds for a vehicle whose
        /// HUD data names it (HUDVehicleData.AdditionalIGPanel), its descriptors on its root, where the screen finds
        /// them: speed and rpm needles, gear, fuel and engine temperature, lamps, the speed limiter's and cruise control's
        /// icons and speed.
        /// </summary>
        private static void BuildTruckDashboard()
        {
            var panel = Prefab("IGTruckPanel");
            var velocity = (HDES_TP_Velocity)Fill(panel, typeof(HDES_TP_Velocity), 0);
            velocity.VelocityNeedle = Needle(velocity.VelocityNeedle, 0, 140, 120f, -120f);
            var rpm = (HDES_TP_RPM)Fill(panel, typeof(HDES_TP_RPM), 0);
            rpm.RPMNeedle = Needle(rpm.RPMNeedle, 0, 3000, 120f, -120f);
            var fuel = (HDES_TP_Gasoline)Fill(panel, typeof(HDES_TP_Gasoline), 0);
            fuel.FuelNeedle = Needle(fuel.FuelNeedle, 0, 1, 150f, 30f);
            fuel.EngineTemperatureNeedle = Needle(fuel.EngineTemperatureNeedle, 40, 120, 60f, -60f);
            Fill(panel, typeof(HDES_TP_Gear), 0);
            Fill(panel, typeof(HDES_TP_Lights), 0);
            Fill(panel, typeof(HDES_TP_RetarderAbsAsrOthers), 0);
            Fill(panel, typeof(HDES_TP_OnboardTechnology), 0);

            // The truck's HUD data (Resources "<vehicle>/hudData", which the vehicle database's data completes) names it
            var hudData = ScriptableObject.CreateInstance<HUDVehicleData>();
            Fields.Set(hudData, "_additionalIGPanel", panel);
            Resources.Register("MERCEDES_ACTROS_TRAILER/hudData", hudData);
            BuildInstructorPanels(hudData);
        }

        /// <summary>
        /// The machines' dashboards on the HUD, each with its descriptors on its root as the truck's, which the machine's
        /// HUD data names (its "_additionalIGPanel" in VehicleDatabase.json): the hauler's (EH5000: rpm bar, dump body,
        /// load, brakes, speed modes, lamps and gauges), the excavator's (EX5500), the pickup's (with its inclinometer), the
        /// wheel loader's (with the weather and daytime icons), the backhoe's and the dozer's (its fast and slow idle).
        /// </summary>
        private static void BuildMachineDashboards()
        {
            var hauler = Dashboard("IGEH5000Panel", typeof(HDES_EH5000_RPM), typeof(HDES_EH5000_Dump), typeof(HDES_EH5000_Load), typeof(HDES_EH5000_Brakes),
                typeof(HDES_EH5000_AutoSpeedMode), typeof(HDES_EH5000_Failures), typeof(HDES_EH5000_GrillDry), typeof(HDES_EH5000_Indicators), typeof(HDES_EH5000_Needles));
            hauler.GetComponent<HDES_EH5000_RPM>().maxRPMValue = 1900f;
            Dashboard("IGEX5500Panel", typeof(HDES_EX5500_Indicators), typeof(HDES_EX5500_Load), typeof(HDES_EX5500_Needles), typeof(HDES_EX5500_PrelubHeavyLoadAndOverRun), typeof(HDES_EX5500_RabbitTurtle));
            Dashboard("IGPickupPanel", typeof(HDES_PP_Indicators), typeof(HDES_PP_Lights), typeof(HDES_PP_Failures), typeof(HDES_IG_InclinometerPanel));
            var weather = Dashboard("IGLoaderPanel", typeof(HDES_LSP_LightIndicators), typeof(HDES_LSP_WaterHeatAndFuel), typeof(HDES_LSP_WeatherAndDayTime)).GetComponent<HDES_LSP_WeatherAndDayTime>();
            weather.DayTimeImages = Enum.GetNames(typeof(EnvironmentParams.TDaytime)).Select(Blank).ToArray();
            weather.WeatherImages = Enum.GetNames(typeof(EnvironmentParams.TWeather)).Select(Blank).ToArray();
            Dashboard("IGBackhoePanel", typeof(HDES_BHP_BeltHandbrakePreheating), typeof(HDES_BHP_Failures));
            Dashboard("IGBulldozerPanel", typeof(HDES_BDZP_RabbitTurtleMode));
        }

        private static GameObject Dashboard(string name, params Type[] descriptors)
        {
            var panel = Prefab(name);
            foreach (var descriptor in descriptors)
            {
                Fill(panel, descriptor, 0);
            }

            // The machines' gauges read fractions (fuel, and the handlers' own temperatures and pressures).
            foreach (var descriptor in panel.GetComponents<AbstractHComponentDescriptor>())
            {
                foreach (var field in descriptor.GetType().GetFields().Where(f => f.FieldType == typeof(AbstractHComponentDescriptor.Needle)))
                {
                    field.SetValue(descriptor, Needle((AbstractHComponentDescriptor.Needle)field.GetValue(descriptor), 0, 1, 120f, -120f));
                }

                // A filled bar's mask covers what its fraction leaves empty (fillAmount 1 - value).
                foreach (var bar in descriptor.GetType().GetFields().Where(f => f.FieldType == typeof(FilledBar)).Select(f => (FilledBar)f.GetValue(descriptor)))
                {
                    bar.MaxValue = bar.MaxRotationValue = 1;
                }
            }

            foreach (var slider in panel.GetComponentsInChildren<VehiclePhysics.UI.SetableSlider>(true))
            {
                slider.image = slider.gameObject.AddComponent<Image>();
            }

            return panel;
        }

        /// <summary>
        /// The instructor's panels ("InstructorScreen", HSCR_InstructorScreen): a static screen, shown with the session
        /// list and kept through the exercise that the instructor joins, which adds the events panel that the vehicle's
        /// HUD data names once the trainee's vehicle reaches the station (the truck's, PITruckEventsPanel; the other
        /// vehicles', InstructorEventsPanel, host/InstructorPrefabs.cs), and the vehicles' telemetry panels: each
        /// vehicle's HUD data names the one whose section is its own (the truck's here, the others' in VehicleDatabase.json).
        /// </summary>
        private static void BuildInstructorPanels(HUDVehicleData hudData)
        {
            Screen<HSCR_InstructorScreen>("InstructorScreen").GetComponent<HSCR_InstructorScreen>().StaticScreen = true;

            var events = Prefab("PITruckEventsPanel");
            EventsPanel(events);
            Fields.Set(hudData, "_instructorEventsPanel", events);
            Fields.Set(hudData, "_telemetryPanel", TelemetryPanel("PITruckTelemetryPanel", "TruckPanel"));
            TelemetryPanel("PICarTelemetryPanel", "CarPanel");
            TelemetryPanel("PIBusTelemetryPanel", "BusPanel");
            TelemetryPanel("PIPickupTelemetryPanel", "PickupPanel");
            TelemetryPanel("PIForkliftTelemetryPanel", "LogSimPanel");
            TelemetryPanel("PIMineSimTelemetryPanel", "MineSimPanel");
            TelemetryPanel("PIExcavatorTelemetryPanel", "MaqSimExcavatorPanel");
            TelemetryPanel("PIDumperTelemetryPanel", "MaqSimDumperPanel");
            TelemetryPanel("PISnowplowTelemetryPanel", "SnowplowPanel");
            TelemetryPanel("PIMotorbikeTelemetryPanel", "MotorbikePanel");
        }

        /// <summary>
        /// An events panel's parts: its general panel (vehicle and scenario), the weather modifiers', the traffic's and the
        /// trainee's behaviour's panels, the telemetry's frame, which hears of the vehicle service when the exercise's
        /// services load (HCOM_PI_Telemetry puts there, in place of its placeholder, the vehicle's telemetry panel), the
        /// commands and the Socrates and telemetry panel.
        /// </summary>
        internal static void EventsPanel(GameObject events)
        {
            foreach (var panel in new[] { typeof(HDES_PI_GeneralPanel), typeof(HDES_PI_WeatherModifiers) })
            {
                Fill(Child(events, panel.Name), panel, 0);
            }

            // The trainee's behaviour: a toggle for each breathalyzer and tiredness level (HCOM_PI_UserBehavior puts the exercise's on),
            // pressing its level's action on the simulator (User_BreathalyzerNoneLevel... User_TirednessHighLevel, in the fields' order).
            var behaviour = Child(events, nameof(HDES_PI_UserBehavior)).AddComponent<HDES_PI_UserBehavior>();
            int action = RewiredActions.User_BreathalyzerNoneLevel;
            foreach (var level in typeof(HDES_PI_UserBehavior).GetFields().Where(f => f.FieldType == typeof(Selectable)))
            {
                level.SetValue(behaviour, InstructorPrefabs.Option(behaviour.gameObject, level.Name, action++));
            }

            Fill(behaviour.gameObject, typeof(HDES_PI_UserBehavior), 0);

            // Each weather modifier in a row of its own (the panel hides the row of one that the vehicle or scenario
            // lacks), dimmed until the simulator's environment has it on; the fog's, oil's, degraded asphalt's, aquaplaning's and
            // lateral adherence's press their Environment action on the simulator, as the weather's buttons do.
            var modifiers = events.GetComponentInChildren<HDES_PI_WeatherModifiers>();
            var actions = new Dictionary<Selectable, int>
            {
                { modifiers.FogButton, RewiredActions.Environment_Fog }, { modifiers.OilButton, RewiredActions.Environment_Oil },
                { modifiers.DegradedAsphaltButton, RewiredActions.Environment_DegradedAsphalt }, { modifiers.AquaplaningButton, RewiredActions.Environment_Aquaplaning },
                { modifiers.LatAdherenceSelectable, RewiredActions.Environment_Lateral_Adherence },
            };
            foreach (var option in modifiers.GetComponentsInChildren<Selectable>(true))
            {
                option.transform.SetParent(Child(option.transform.parent.gameObject, option.name + "Row").transform, false);
                option.targetGraphic.color = new Color(1f, 1f, 1f, 0.5f);
                if (actions.TryGetValue(option, out int actionId))
                {
                    option.gameObject.AddComponent<HDES_PI_Value>().actionId = actionId;
                }
            }

            TelemetryFrame(events);
            InstructorPrefabs.Commands(events);
            SocratesPanel(events);
        }

        /// <summary>
        /// The telemetry's frame (HDES_PI_Telemetry), where HCOM_PI_Telemetry puts, in place of its placeholder, the telemetry
        /// panel of the vehicle (the trainee's, or the replay's).
        /// </summary>
        private static void TelemetryFrame(GameObject parent)
        {
            var frame = (HDES_PI_Telemetry)Fill(Child(parent, typeof(HDES_PI_Telemetry).Name), typeof(HDES_PI_Telemetry), 0);
            Child(frame.TelemetryCanvasGroup.gameObject, "Placeholder");
        }

        /// <summary>A vehicle's telemetry panel (HDES_PI_VehicleTelemetry) whose section (its field) is available.</summary>
        private static GameObject TelemetryPanel(string name, string section)
        {
            var telemetry = (HDES_PI_VehicleTelemetry)Fill(Prefab(name), typeof(HDES_PI_VehicleTelemetry), 0);
            var field = typeof(HDES_PI_VehicleTelemetry).GetField(section);
            var indicators = field.GetValue(telemetry);
            indicators.GetType().GetField("Available").SetValue(indicators, true);
            field.SetValue(telemetry, indicators);
            return telemetry.gameObject;
        }

        /// <summary>
        /// The instructor's Socrates and telemetry panel (HDES_PI_SocratesAndTelemetryPanel): its toggles switch between
        /// the LMS's web site, in an embedded browser (SMKBrowserUI), and the telemetry's window; the downloads popup of
        /// the browser (BrowserPopup, beside the panel's handler) offers the page's telemetry and replay.
        /// </summary>
        private static void SocratesPanel(GameObject events)
        {
            var panel = (HDES_PI_SocratesAndTelemetryPanel)Fill(Child(events, nameof(HDES_PI_SocratesAndTelemetryPanel)), typeof(HDES_PI_SocratesAndTelemetryPanel), 0);
            var page = Child(panel.SocratesBrowserGroup.gameObject, "Browser");
            page.AddComponent<ZenFulcrum.EmbeddedBrowser.Browser>();
            var popup = panel.gameObject.AddComponent<BrowserPopup>();
            popup.browserRender = page.AddComponent<RawImage>();
            Fill(panel.gameObject, typeof(BrowserPopup), 0);
            page.AddComponent<SMKBrowserUI>().downloadsPopup = popup;
        }

        private static AbstractHComponentDescriptor.Needle Needle(AbstractHComponentDescriptor.Needle needle, int min, int max, float minRotation, float maxRotation)
        {
            needle.MinValue = min;
            needle.MaxValue = max;
            needle.MinValueRotation = minRotation;
            needle.MaxValueRotation = maxRotation;
            return needle;
        }

        /// <summary>The Resources "CPFDigit" of HCOM_DinamicCpfDigits: a digit whose "Button" goes up and down.</summary>
        private static void BuildCpfDigit()
        {
            var digit = Prefab("CPFDigit");
            var button = Child(digit, "Button");
            // A digit reads 0 until it is moved, and shows its arrows only while it is selected.
            var cpfDigit = (HUD_E_CPFDigit)Fill(button, typeof(HUD_E_CPFDigit), 0);
            cpfDigit.numberLabel.text = "0";
            cpfDigit.arrowGroup.SetActive(false);
        }

        /// <summary>A screen prefab: its screen component and one part for each descriptor.</summary>
        private static GameObject Screen<T>(string name, params Type[] descriptors) where T : AbstractHScreen
        {
            var screen = Prefab(name);
            screen.AddComponent<T>();
            foreach (var descriptor in descriptors)
            {
                Fill(Child(screen, descriptor.Name), descriptor, 0);
            }

            return screen;
        }

        private static GameObject Prefab(string name)
        {
            var prefab = Resources.CreatePrefab(name);
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<CanvasGroup>();
            return prefab;
        }

        /// <summary>A label whose text is a localisation key (HLocalizableLabel translates it).</summary>
        private static void Label(GameObject parent, string name, string key)
        {
            var label = Child(parent, name);
            label.AddComponent<Text>().text = key;
            label.AddComponent<HLocalizableLabel>();
        }

        /// <summary>The product's logo (HProductLogo: the product atlas' sprite that the product names).</summary>
        private static void Logo(GameObject parent)
        {
            Child(parent, "ProductLogo").AddComponent<HProductLogo>();
        }

        /// <summary>A menu button that sends an event to the simulator FSM, titled with a localisation key.</summary>
        private static void FsmButton(Component button, string fsmEvent, string title)
        {
            FsmButton(button.gameObject, fsmEvent, title);
        }

        private static void FsmButton(GameObject button, string fsmEvent, string title)
        {
            var fsmButton = (HButtonAcceptExerciseAction)Fill(button, typeof(HButtonAcceptExerciseAction), 0);
            fsmButton.fsmEvent = fsmEvent;
            typeof(HButtonAcceptExerciseAction).GetField("buttonDescriptionData", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(fsmButton, new ButtonDescriptionInfo { Title = title, Description = title + "_DESC" });
        }

        /// <summary>Blank sprites of an atlas (Resources folder of ProxyAtlasFromResources).</summary>
        private static void Sprites(string atlas, params string[] names)
        {
            foreach (var name in names.Where(n => !string.IsNullOrEmpty(n)))
            {
                Resources.Register(atlas + "/" + name, Blank(name));
            }
        }

        private static Sprite Blank(string name)
        {
            var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            sprite.name = name;
            return sprite;
        }

        /// <summary>Adds the component to the object and makes what its serialized fields reference.</summary>
        internal static Component Fill(GameObject owner, Type type, int depth)
        {
            if (typeof(Selectable).IsAssignableFrom(type) || typeof(HWidget).IsAssignableFrom(type) || type == typeof(HDialogButton))
            {
                var image = owner.GetComponent<Image>() ?? owner.AddComponent<Image>();
                var button = owner.GetComponent<Button>() ?? owner.AddComponent<Button>();
                button.targetGraphic = image;
            }

            var component = owner.GetComponent(type) ?? owner.AddComponent(type);
            Fill(component, owner, depth);
            return component;
        }

        private static void Fill(object target, GameObject owner, int depth)
        {
            for (var type = target.GetType(); type != null && type.Assembly == Program; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(field) || (field.GetValue(target) is UnityEngine.Object current && current != null))
                    {
                        continue;
                    }

                    var value = Make(field.FieldType, owner, field.Name, depth);
                    if (value != null)
                    {
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static bool Serialized(FieldInfo field)
        {
            return !field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField), true));
        }

        private static object Make(Type type, GameObject owner, string name, int depth)
        {
            if (type == typeof(GameObject))
            {
                var group = Child(owner, name);
                group.AddComponent<CanvasGroup>();
                return group;
            }

            if (type == typeof(Transform) || type == typeof(RectTransform))
            {
                return Child(owner, name).transform;
            }

            if (typeof(Component).IsAssignableFrom(type))
            {
                var concrete = Concrete(type);
                return concrete == null || depth >= MaxDepth ? null : Fill(Child(owner, name), concrete, depth + 1);
            }

            if (type.IsArray && type.GetArrayRank() == 1 && Buildable(type.GetElementType()))
            {
                var array = Array.CreateInstance(type.GetElementType(), Rows);
                for (int i = 0; i < Rows; i++)
                {
                    array.SetValue(Make(type.GetElementType(), owner, name + i, depth), i);
                }

                return array;
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Buildable(type.GetGenericArguments()[0]))
            {
                var list = (IList)Activator.CreateInstance(type);
                for (int i = 0; i < Rows; i++)
                {
                    list.Add(Make(type.GetGenericArguments()[0], owner, name + i, depth));
                }

                return list;
            }

            if (PlainObject(type) && depth < MaxDepth)
            {
                var value = Activator.CreateInstance(type, true);
                Fill(value, Child(owner, name), depth + 1);
                return value;
            }

            return null;
        }

        private static bool Buildable(Type type)
        {
            return type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && Concrete(type) != null) || PlainObject(type);
        }

        /// <summary>A [Serializable] class or struct of the project, which Unity serializes by value.</summary>
        private static bool PlainObject(Type type)
        {
            return type.Assembly == Program && type.IsSerializable && !type.IsEnum && !type.IsArray && !type.IsGenericType
                && !typeof(UnityEngine.Object).IsAssignableFrom(type);
        }

        /// <summary>The component made for a field of that type (none for the handlers, which screens make).</summary>
        private static Type Concrete(Type type)
        {
            if (type == typeof(Selectable))
            {
                return typeof(Button);
            }

            if (type == typeof(Graphic) || type == typeof(MaskableGraphic))
            {
                return typeof(Image);
            }

            if (type == typeof(LayoutGroup) || type == typeof(HorizontalOrVerticalLayoutGroup))
            {
                return typeof(VerticalLayoutGroup);
            }

            if (type.IsAbstract || type.IsInterface || typeof(AbstractHComponent).IsAssignableFrom(type) || type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component))
            {
                return null;
            }

            return type;
        }
    }
}
