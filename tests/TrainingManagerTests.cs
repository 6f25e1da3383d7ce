using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Host;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.TrainingManager;
using TellaDor.SimulatorModes;
using TMPro;
using TrainingManager;
using TrainingManager.UI;
using TrainingManager.Utils;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Program.Tests
{
    public class TrainingManagerTests
    {
        /// <summary>The exercise's OnStart script, as the instructor writes it in the editor's runtime panel.</summary>
        private const string OnStart = "Environment.ChangeWeather(\"RAINY\");\nObjective.Increase(\"TM_GOAL\");\nLocution.Play(\"TM_GOAL\", true);\nObjective.Increase(\"TM_GOAL\");";

        /// <summary>The trigger's OnHit script, run when the vehicle enters it.</summary>
        private const string OnHit = "Environment.ChangeDayTime(\"NIGHT\");\nAsset.Enable(\"Cone_0\", false);";

        /// <summary>The trigger's OnExit script, run when the vehicle leaves it.</summary>
        private const string OnExit = "Environment.ChangeDayTime(\"DUSK\");";

        /// <summary>The exercise's OnFinish script, run at its end.</summary>
        private const string OnFinish = "Locution.Play(\"TM_TITLE\", true);";

        /// <summary>The cone's OnHit script, run when the vehicle hits it.</summary>
        private const string ConeOnHit = "Environment.SetIntensity(\"HIGH\");";

        [Fact]
        public void AnExerciseAuthoredInTheEditorsMenuIsSavedWithItsLocutionsButHasNoSpawnPoint()
        {
            InTemporaryDirectory(() =>
            {
                var player = Editor();
                var editor = EditorService(player);
                try
                {
                    AuthorInMenu(editor);
                    var row = Object.FindObjectsOfType<TableRowExerciseGoalComponent>(true).Single(shown => shown.Index >= 0);
                    Assert.Equal(new[] { "TM_GOAL", "Cross the line", "2" }, new[] { row.GoalVariable.text, row.GoalTitle.text, row.GoalRepetitions.text });
                    Click(Object.FindObjectOfType<TMConfigMenu>().transform.Find("Save"));

                    var exercise = File.ReadAllText(Path.Combine(editor.ExercisePath, editor.Exercise.Id + ".tm"));
                    Assert.Contains("<goal alias=\"TM_GOAL\" repetitions=\"2\" />", exercise);
                    Assert.Contains("<Param key=\"VEHICLE_TYPE\" value=\"MERCEDES_ACTROS_TRAILER\" />", exercise);
                    Assert.Contains("<Param key=\"SESSION_TIME\" value=\"150\" />", exercise);
                    Assert.Contains("<locution alias=\"TM_TITLE\" text=\"Reach the trigger\" />", File.ReadAllText(Path.Combine(editor.ExercisePath, "locutions", editor.Exercise.Id + "_es.loc")));
                    Assert.Equal((int)TrainingManagerErrors.NoSpawnPoints, editor.ValidateExercise());
                }
                finally
                {
                    Delete(editor);
                }
            });
        }

        [Fact]
        public void AnExerciseMadeInTheEditorRunsFromTheTrainingManagerFolderWithItsScriptGoalsAndLocutionsAndItsRecordingPlays()
        {
            var drive = new ReplayTests.Drive();
            InTemporaryDirectory(() =>
            {
                var editorPlayer = Editor();
                var editor = EditorService(editorPlayer);
                string id;
                try
                {
                    id = AuthorInMenu(editor);
                    AuthorInScene(editorPlayer);
                    Object.FindObjectOfType<TMConfigMenu>().SaveExerciseTemplate();
                    Assert.Equal((int)TrainingManagerErrors.NoError, editor.ValidateExercise());
                    ZipFile.ExtractToDirectory(editor.ExercisePath + ".zip", "TrainingManager");
                }
                finally
                {
                    Delete(editor);
                }

                var player = BehindTheChecks.Boot();
                var trainingManager = player.Container.Resolve<ITrainingManagerGlobalService>();
                var scene = player.Container.Resolve<ITrainingManagerSceneService>();
                var spoken = CoreTests.Logged(() =>
                {
                    BehindTheChecks.RunTo(player, SimulatorFsm.Exercise, 1200);
                    Assert.True(Engine.RunUntil(() => scene.GetObjective(trainingManager.GetObjectives()[0]).CurrentValue == 2, 300));
                });

                // The exercise is the .tm's, with its goals and locutions.
                var context = player.Container.Resolve<IContextService>();
                Assert.Equal(Path.GetFullPath(Path.Combine("TrainingManager", id + ".tm")), context.GetVariableValue<string>("TMFilePath"));
                Assert.Equal(id, context.CurrentExerciseConfiguration.ExerciseTemplate.Id);
                Assert.Equal("150", context.OriginalExerciseParameteres["SESSION_TIME"]);
                Assert.Equal("Cross the line", player.Container.Resolve<ILocalizationService>().Get("TM_GOAL"));
                Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<TellaDor.HUD.HDES_IG_GoalsPanel>()?.goals[0].goalValue.text == "02/02", 60));
                Assert.Equal("Cross the line", Object.FindObjectOfType<TellaDor.HUD.HDES_IG_GoalsPanel>().goals[0].goalName.text);

                // Its steps ran: the vehicle at the initial spawn point, the trigger, then the OnStart script: the weather,
                // the goal counted once before the locution and once after it was spoken, as the goals panel reads it.
                var vehicle = player.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Transform.position;
                Assert.True(Vector3.Distance(vehicle, new Vector3(40f, 0f, 10f)) < 5f, vehicle.ToString());
                Assert.Equal(new Vector3(45f, 0f, 10f), Object.FindObjectsOfType<MojoSharp.SmartObjects.SmartTrigger>().Single().transform.position);
                Assert.Equal(EnvironmentParams.TDaytime.NIGHT, player.Container.Resolve<IEnvironmentService>().EnvironmentConfig.CurrentDaytime);
                var assets = Object.FindObjectsOfType<MojoSharp.SmartObjects.SmartAsset>(true);
                var cone = assets.Single(asset => asset.name == "Cone_0");
                Assert.Equal(new Vector3(40f, 0f, 9f), cone.transform.position);
                // The cone stands by the vehicle's nose: its OnHit ran as the vehicle hit it.
                Assert.Equal(EnvironmentParams.TIntensity.HIGH, player.Container.Resolve<IEnvironmentService>().EnvironmentConfig.CurrentIntensity);
                Assert.False(cone.gameObject.activeSelf);
                var car = assets.Single(asset => asset.name == "Car_0");
                Assert.Equal(new Vector3(30f, 0f, 30f), car.transform.position);
                Assert.Equal(1, car.transform.Find("MinimapIconPivot").childCount);
                Assert.Equal(EnvironmentParams.TWeather.RAINY, player.Container.Resolve<IEnvironmentService>().EnvironmentConfig.CurrentWeather);
                Assert.Contains(spoken, line => line.EndsWith("[RTVoice] Cross the line"));
                Assert.Equal("TM_GOAL", trainingManager.GetObjectives().Single().Alias);
                Assert.Equal(2, scene.GetObjective(trainingManager.GetObjectives()[0]).GoalValue);

                // The in-game screen's goals panel shows the goal reached, and no other.
                Engine.Run(1);
                var goals = Object.FindObjectOfType<TellaDor.HUD.HDES_IG_GoalsPanel>().goals;
                Assert.Equal(new[] { "Cross the line", "02/02" }, new[] { goals[0].goalName.text, goals[0].goalValue.text });
                Assert.True(goals[0].check.gameObject.activeSelf);
                Assert.False(goals[1].root.activeSelf);

                // Driven off in first gear (no LMS session: the recording and the telemetry take its empty id), the vehicle
                // leaves the trigger: its OnExit ran; Escape ends the exercise: its OnFinish speaks the title.
                var record = player.Container.Resolve<IRecordService>();
                var truck = player.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Transform;
                drive.ReplayFile = Path.Combine("Temp", "replay_.smkrz");
                drive.TelemetryFile = Path.Combine("Temp", "telemetry_.smkt");
                File.Delete(drive.ReplayFile);
                Keys.TurnTheKey();
                Input.SetKey(KeyCode.LeftShift, true);
                Keys.Tap(KeyCode.Alpha1);
                Input.SetKey(KeyCode.W, true);
                Input.SetKey(KeyCode.LeftShift, false);
                var left = Engine.RunUntil(() =>
                {
                    if ((record.CurrentIndex - 1) % 4 == 0)
                    {
                        drive.Path[record.CurrentIndex - 1] = truck.position;
                    }
                    return player.Container.Resolve<IEnvironmentService>().EnvironmentConfig.CurrentDaytime == EnvironmentParams.TDaytime.DUSK;
                }, 600);
                Input.SetKey(KeyCode.W, false);
                Assert.True(left);
                spoken = CoreTests.Logged(() =>
                {
                    Rewired.ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<Rewired.CustomController>("OnGUI").SetButtonValue("EscapePressed", true);
                    BehindTheChecks.RunTo(player, SimulatorFsm.Results, 600);
                });
                Assert.Contains(spoken, line => line.EndsWith("[RTVoice] Reach the trigger"));

                // With its .tm still there, a Replay start goes to its list: its recording, chosen there (with the telemetry
                // beside it), plays the truck along its path, and the speed of its telemetry.
                var replay = ReplayTests.LoadReplay(drive);
                BehindTheChecks.RunTo(replay, SimulatorFsm.Replay);
                var service = replay.Container.Resolve<ISceneReplayService>();
                var slider = Object.FindObjectOfType<TellaDor.HUD.HDES_Replay>().slider;
                void Seek(float index)
                {
                    slider.OnPointerDown(new PointerEventData(EventSystem.current));
                    slider.value = index / service.LastReplayIndex;
                    slider.OnPointerUp(new PointerEventData(EventSystem.current));
                }

                Assert.True(Vector3.Distance(drive.Path.First().Value, drive.Path.Last().Value) > 1f);
                foreach (var point in drive.Path)
                {
                    Seek(point.Key);
                    Assert.True(Vector3.Distance(point.Value, service.GraphicVehicles[0].transform.position) < 0.01f, point.Key + ": " + service.GraphicVehicles[0].transform.position);
                }

                var line = File.ReadLines(drive.TelemetryFile).Skip(2).First().Split(';');
                Seek(float.Parse(line.Last()));
                Assert.Equal(float.Parse(line[4], new System.Globalization.CultureInfo("es-ES")), replay.Container.Resolve<IGlobalTelemetryService>().GetValue(TellaDor.Services.Telemetry.TelemetryId.Velocity), 4);

                // And an instructor's station started there reaches its menu.
                TelemetryTests.BootInstructor();
            });
        }

        [Fact]
        public void AnExerciseWithTwoGoalsShowsTwoRowsInGameAndItsTimeSetInTheEditorOnTheWholeResults()
        {
            InTemporaryDirectory(() =>
            {
                var plan = Path.Combine(Player.FindRoot(), "src", "Assets", "StreamingAssets", "TrainingManager", "TM_PLAN_1");
                Directory.CreateDirectory(Path.Combine("TrainingManager", "locutions"));
                File.Copy(Path.Combine(plan, "locutions", "TM_PLAN_1_es.loc"), Path.Combine("TrainingManager", "locutions", "TM_PLAN_1_es.loc"));
                var goal = "<goal alias=\"TM_PLAN_GOAL\" repetitions=\"3\" />";
                File.WriteAllText(Path.Combine("TrainingManager", "TM_PLAN_1.tm"), File.ReadAllText(Path.Combine(plan, "TM_PLAN_1.tm")).Replace(goal, goal + "<goal alias=\"TM_PLAN_TITLE\" repetitions=\"1\" />").Replace("300", "205"));
                var player = BehindTheChecks.Boot();

                BehindTheChecks.RunTo(player, SimulatorFsm.Exercise, 1200);
                Engine.Run(2);
                var rows = Object.FindObjectsOfType<TellaDor.HUD.HDES_IG_GoalsPanel>().SelectMany(panel => panel.goals).Where(row => row.root.activeInHierarchy);
                Assert.Equal(new[] { "Rodear cada cono", "Rodear los conos" }, rows.Select(row => row.goalName.text));

                // Escape: the results show the exercise's 03:25 and the rows after it.
                Rewired.ReInput.players.GetPlayer(0).controllers.GetControllerWithTag<Rewired.CustomController>("OnGUI").SetButtonValue("EscapePressed", true);
                BehindTheChecks.RunTo(player, SimulatorFsm.Results, 600);
                var results = Object.FindObjectOfType<TellaDor.HUD.HDES_ResultsParamDescription>();
                Assert.Equal(new[] { "03:25", "x0", "x0" }, new[] { results.DescriptionsRowExerciseTimeText.text, results.InfractionText.text, results.PraxisErrorText.text });
            });
        }

        [Fact]
        public void WithoutATrainingManagerFolderTheExerciseParseFindsNoneAndTheUsualStartGoesOn()
        {
            InTemporaryDirectory(() =>
            {
                var player = BehindTheChecks.Boot();
                BehindTheChecks.RunTo(player, SimulatorFsm.LoginMenu);

                player.SimulatorFsm.SetState(SimulatorFsm.ParseExercise);

                BehindTheChecks.RunTo(player, SimulatorFsm.LoginMenu);
                Assert.Null(player.Container.Resolve<IContextService>().GetVariableValue<string>("TMFilePath"));
            });
        }

        [Fact]
        public void TheMenusOpenButtonLoadsTheExerciseGivenToTheFileDialog()
        {
            var editor = EditorService(Editor());
            var open = Object.FindObjectOfType<TMConfigMenu>().transform.Find("Open").GetComponent<Button>();
            var exercise = editor.Exercise;

            // No file given: the dialog is cancelled and the editor keeps its exercise.
            open.onClick.Invoke();
            Assert.Same(exercise, editor.Exercise);
            using (new KeyboardLines(new StringReader("file " + TrainingManagerEditorGlobalService.SystemExercisePath() + "TM_PLAN_1/TM_PLAN_1.tm")))
            {
                Engine.Run(1);
            }

            open.onClick.Invoke();
            Assert.Equal("TM_PLAN_1", editor.Exercise.Id);
            var row = Object.FindObjectsOfType<TableRowExerciseGoalComponent>(true).Single(shown => shown.Index >= 0);
            Assert.Equal(new[] { "TM_PLAN_GOAL", "3" }, new[] { row.GoalVariable.text, row.GoalRepetitions.text });
        }

        [Fact]
        public void AnExerciseReopenedInTheEditorAndSavedAgainKeepsItsParametersAndLaunches()
        {
            InTemporaryDirectory(() =>
            {
                var player = Editor();
                var editor = EditorService(player);
                var menu = Object.FindObjectOfType<TMConfigMenu>();
                var folders = new System.Collections.Generic.List<string>();
                try
                {
                    // An exercise made and saved, then another begun (the wizard's values still chosen), then the first opened.
                    var id = AuthorInMenu(editor);
                    Click(menu.transform.Find("Save"));
                    folders.Add(editor.ExercisePath);
                    var file = Path.Combine(editor.ExercisePath, id + ".tm");
                    Click(menu.transform.Find("New"));
                    folders.Add(editor.ExercisePath);
                    using (new KeyboardLines(new StringReader("file " + file)))
                    {
                        Engine.Run(1);
                    }

                    menu.transform.Find("Open").GetComponent<Button>().onClick.Invoke();
                    Assert.Equal(id, editor.Exercise.Id);

                    // Saved again, it keeps the values of its parameters, and it launches into the editor's scene.
                    Click(menu.transform.Find("Save"));
                    Assert.Contains("<Param key=\"VEHICLE_TYPE\" value=\"MERCEDES_ACTROS_TRAILER\" />", File.ReadAllText(file));
                    Launch(player, menu.transform);
                }
                finally
                {
                    foreach (var folder in folders)
                    {
                        Directory.Delete(folder, true);
                        File.Delete(folder + ".zip");
                    }
                }
            });
        }

        [Fact]
        public void ThreeExercisesMadeByTheMenusButtonsInOneSessionKeepTheirOwnParametersModesTimeTitleAndGoalsAndTheSecondLaunchesWithThem()
        {
            InTemporaryDirectory(() =>
            {
                var player = Editor();
                var editor = EditorService(player);
                var menu = Object.FindObjectOfType<TMConfigMenu>().transform;
                var folders = new System.Collections.Generic.List<string>();
                try
                {
                    // Made by the menu's buttons and typed fields: the second keeps the scenery and the vehicle (shown off by its new
                    // button: clicked on again) and its own weather, time, evaluation mode, title and goal; the third has its weather
                    // alone, and shows the default title and description. The vehicle chosen shows its picture.
                    var first = MakeByTheButtons(menu, editor, "SUNNY", "02:30", "Points", "FIRST");
                    folders.Add(editor.ExercisePath);
                    var second = MakeByTheButtons(menu, editor, "RAINY", "05:00", "Objectives", "SECOND");
                    folders.Add(editor.ExercisePath);
                    var secondId = editor.Exercise.Id;
                    var third = MakeByTheButtons(menu, editor, "RAINY");
                    folders.Add(editor.ExercisePath);
                    var description = Object.FindObjectOfType<GlobalExerciseParamsController>(true);
                    Assert.Equal(new[] { "Ejercicio sin título", "Ejercicio sin descripción" }, new[] { description.TitleText.text, description.DescriptionText.text });
                    var vehicle = Object.FindObjectsOfType<ToggleGroupController>(true).Single(group => group.ParamToPopulate == "VEHICLE_TYPE");
                    Assert.Equal("GP_MERCEDES_ACTROS_TRAILER", vehicle.GetComponentInChildren<ExerciseParamImageListener>(true).GetComponent<Image>().sprite?.name);
                    Assert.Contains("<Param key=\"WEATHER_TYPE\" value=\"SUNNY\" />", File.ReadAllText(first));
                    Assert.Contains("<Param key=\"SESSION_TIME\" value=\"150\" />", File.ReadAllText(first));
                    Assert.Contains("evalModeObjetives=\"false\" evalModePoints=\"true\" evalModeEvaluation=\"false\"", File.ReadAllText(first));
                    foreach (var parameter in new[] { "SCENARIO\" value=\"Testland", "VEHICLE_TYPE\" value=\"MERCEDES_ACTROS_TRAILER", "WEATHER_TYPE\" value=\"RAINY", "SESSION_TIME\" value=\"300" })
                    {
                        Assert.Contains("<Param key=\"" + parameter + "\" />", File.ReadAllText(second));
                    }

                    Assert.Contains("title=\"SECOND_TITLE\"", File.ReadAllText(second));
                    Assert.Contains("evalModeObjetives=\"true\" evalModePoints=\"false\" evalModeEvaluation=\"false\"", File.ReadAllText(second));
                    Assert.Equal(new[] { "SECOND_GOAL" }, Goals(second));
                    Assert.Contains("title=\"\"", File.ReadAllText(third));
                    Assert.Contains("<Param key=\"SESSION_TIME\" value=\"0\" />", File.ReadAllText(third));
                    Assert.Contains("evalModeObjetives=\"false\" evalModePoints=\"false\" evalModeEvaluation=\"false\"", File.ReadAllText(third));
                    Assert.Empty(Goals(third));

                    // The second opens (its file holds it alone) and its pages show its own modes, title, time and goal; launched,
                    // it loads into the editor's scene with its parameters.
                    using (new KeyboardLines(new StringReader("file " + second)))
                    {
                        Engine.Run(1);
                    }

                    Click(menu.Find("Open"));
                    Assert.Equal(secondId, editor.Exercise.Id);
                    var evaluation = Object.FindObjectOfType<StaticExerciseObjetiveController>(true);
                    Assert.Equal(new[] { true, false, false }, new[] { evaluation.Objectives.isOn, evaluation.Points.isOn, evaluation.Evaluation.isOn });
                    Assert.Equal(new[] { "Second", "5:00" }, new[] { description.TitleText.text, description.Timer.GetComponent<TMP_InputField>().text });
                    Assert.Equal(new[] { "SECOND_GOAL" }, Object.FindObjectsOfType<TableRowExerciseGoalComponent>(true).Where(row => row.Index >= 0).Select(row => row.GoalVariable.text));
                    Launch(player, menu);
                    var context = player.Container.Resolve<IContextService>();
                    Assert.Equal(secondId, context.CurrentExerciseConfiguration.ExerciseTemplate.Id);
                    Assert.Equal("Testland;MERCEDES_ACTROS_TRAILER;RAINY;300", string.Join(";", new[] { "SCENARIO", "VEHICLE_TYPE", "WEATHER_TYPE", "SESSION_TIME" }.Select(key => context.OriginalExerciseParameteres[key])));
                    Assert.Equal(EnvironmentParams.TWeather.RAINY, player.Container.Resolve<IEnvironmentService>().EnvironmentConfig.CurrentWeather);
                    Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("Testland").isLoaded);
                }
                finally
                {
                    foreach (var folder in folders)
                    {
                        Directory.Delete(folder, true);
                        File.Delete(folder + ".zip");
                    }
                }
            });
        }

        [Fact]
        public void GoalsTitleDescriptionImageAndVideoSetByTheEditorsDialogsAreSavedAndReopenedAndTheMenuDeletesTheExercise()
        {
            InTemporaryDirectory(() =>
            {
                var player = Editor();
                var editor = EditorService(player);
                var menu = Object.FindObjectOfType<TMConfigMenu>().transform;
                var dialogs = Object.FindObjectOfType<TMDialogManager>();
                var wizard = dialogs.WizardPagesController;
                var page = dialogs.GlobalExerciseParams;
                File.WriteAllBytes("start.png", new Texture2D(4, 3).EncodeToPNG());
                File.WriteAllText("start.ogv", "video");
                var folders = new System.Collections.Generic.List<string>();
                try
                {
                    // The description page: its title and description typed in the locution dialog, its image and video chosen in
                    // the file dialog.
                    Click(menu.Find("New"));
                    var folder = editor.ExercisePath;
                    folders.Add(folder);
                    Click(wizard.NextButton.transform);
                    Click(wizard.NextButton.transform);
                    Describe("RING_TITLE", "La rotonda", null);
                    Click(page.transform.Find("EditDescription"));
                    Type(dialogs.LocutionAlias, "RING_DESCRIPTION");
                    Type(dialogs.LocutionText, "Rodear la rotonda");
                    Click(dialogs.LocutionsDialogInstance.transform.Find("Accept"));
                    foreach (var (button, file) in new[] { ("Image", "start.png"), ("Video", "start.ogv") })
                    {
                        using (new KeyboardLines(new StringReader("file " + Path.GetFullPath(file))))
                        {
                            Engine.Run(1);
                        }

                        Click(page.transform.Find(button));
                    }

                    // The goals page: a goal picked from the dialog's list by the text its row shows (TM_CONES's), a new goal, and
                    // another picked (TM_STOP's); the new goal's row gets 4 repetitions, the TM_STOP row is deleted.
                    Click(wizard.NextButton.transform);
                    var goals = Object.FindObjectOfType<TMGoalsComponentController>();
                    void Pick(string text)
                    {
                        Click(goals.transform.Find("Add"));
                        goals.GoalsDialog.ListViewGoals.GetComponentsInChildren<ListViewGoalComponent>().Single(item => item.GoalDescription.text == text).OnPointerClick(new PointerEventData(EventSystem.current));
                        Click(dialogs.GoalsDialogInstance.transform.Find("Accept"));
                    }

                    Pick("Rodear los conos");
                    NewGoal("RING_GOAL", "Dar la vuelta", "1");
                    Pick("Detenerse en el stop");

                    TableRowExerciseGoalComponent Row(string alias) => goals.TableTmExerciseGoals.GetComponentsInChildren<TableRowExerciseGoalComponent>().Single(row => row.GoalVariable.text == alias);
                    Row("RING_GOAL").OnPointerClick(new PointerEventData(EventSystem.current));
                    Row("RING_GOAL").GoalRepetitions.ActivateInputField();
                    Row("RING_GOAL").GoalRepetitions.text = "4";
                    Row("RING_GOAL").GoalRepetitions.DeactivateInputField();
                    Row("TM_STOP").OnPointerClick(new PointerEventData(EventSystem.current));
                    Click(Row("TM_STOP").DeleteButton.transform);
                    Assert.Equal(new[] { "TM_CONES", "RING_GOAL" }, goals.TableTmExerciseGoals.GetComponentsInChildren<TableRowExerciseGoalComponent>().Select(row => row.GoalVariable.text));
                    Click(menu.Find("Save"));

                    // The .tm and its locutions hold them all.
                    var tm = Path.Combine(folder, editor.Exercise.Id + ".tm");
                    Assert.Equal(new[] { "TM_CONES:1", "RING_GOAL:4" }, System.Xml.Linq.XDocument.Load(tm).Descendants("goal").Select(goal => goal.Attribute("alias").Value + ":" + goal.Attribute("repetitions").Value));
                    Assert.Contains("title=\"RING_TITLE\" description=\"RING_DESCRIPTION\"", File.ReadAllText(tm));
                    Assert.True(File.Exists(Path.Combine(folder, "images", "start.png")) && File.Exists(Path.Combine(folder, "videos", "start.ogv")));
                    var locutions = File.ReadAllText(Path.Combine(folder, "locutions", editor.Exercise.Id + "_es.loc"));
                    foreach (var locution in new[] { "RING_TITLE\" text=\"La rotonda", "RING_DESCRIPTION\" text=\"Rodear la rotonda", "RING_GOAL\" text=\"Dar la vuelta", "TM_CONES\" text=\"Rodear los conos" })
                    {
                        Assert.Contains("<locution alias=\"" + locution + "\" />", locutions);
                    }

                    // Reopened (after a new exercise), its pages show them: the title and description, the goals, the image and video.
                    Click(menu.Find("New"));
                    folders.Add(editor.ExercisePath);
                    using (new KeyboardLines(new StringReader("file " + tm)))
                    {
                        Engine.Run(1);
                    }

                    Click(menu.Find("Open"));
                    Engine.Run(2);
                    Assert.Equal(new[] { "La rotonda", "Rodear la rotonda" }, new[] { page.TitleText.text, page.DescriptionText.text });
                    Assert.Equal(new[] { "TM_CONES Rodear los conos 1", "RING_GOAL Dar la vuelta 4" }, goals.TableTmExerciseGoals.GetComponentsInChildren<TableRowExerciseGoalComponent>().Select(row => row.GoalVariable.text + " " + row.GoalTitle.text + " " + row.GoalRepetitions.text));
                    Assert.Equal(4, dialogs.Avatars[0].sprite.texture.width);
                    Assert.Equal(Path.Combine(folder, "videos", "start.ogv"), dialogs.VideoPreviewers[0].url);
                    Assert.True(dialogs.VideoPreviewerGo.activeSelf);

                    // The menu's delete removes the exercise's folder.
                    Click(menu.Find("Delete"));
                    Assert.False(Directory.Exists(folder));
                }
                finally
                {
                    foreach (var folder in folders.Where(Directory.Exists))
                    {
                        Directory.Delete(folder, true);
                    }

                    File.Delete(folders[0] + ".zip");
                }
            });
        }

        [Fact]
        public void TheEditorsTwoDCameraHoldsItsHeightUntilTheZoomSliderMovesIt()
        {
            InTheLaunchedEditor((player, camera) =>
            {
                // Launched, the camera is 40 m over the spawn point, the zoom slider's height, and stays there.
                Engine.Run(10);
                Assert.Equal(40f, camera.position.y, 1);
                Object.FindObjectOfType<CameraZoomSlider>().GetComponent<Slider>().value = 80f;
                Assert.True(Engine.RunUntil(() => camera.position.y > 60f, 30));
            });
        }

        [Fact]
        public void TheEditorsCameraPansStrafesClimbsAndTurnsOnItsKeysAndMouse()
        {
            InTheLaunchedEditor((player, camera) =>
            {
                // 2D: W pans north, D strafes east, a drag with the middle button held pans further east (well beyond what D's easing adds).
                Keys.Hold(KeyCode.W, 10);
                Assert.True(camera.position.z > 3f, camera.position.ToString());
                Keys.Hold(KeyCode.D, 10);
                var strafed = camera.position;
                Assert.True(strafed.x > 2f, strafed.ToString());
                Drag(new Vector3(100f, 0f, 0f));
                Assert.True(camera.position.x > strafed.x + 10f, camera.position.ToString());
                Assert.Equal(40f, camera.position.y, 1);

                // 3D, by its button: E turns right; a drag down looks up, and W climbs.
                GameObject.Find("Camera3D").GetComponent<Button>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
                Keys.Hold(KeyCode.E, 10);
                Assert.True(camera.eulerAngles.y > 0.5f && camera.eulerAngles.y < 180f, camera.eulerAngles.ToString());
                Drag(new Vector3(0f, -200f, 0f));
                Keys.Hold(KeyCode.W, 10);
                Assert.True(camera.position.y > 41f, camera.position.ToString());
            });
        }

        /// <summary>The mouse moved by that many pixels with its middle button held.</summary>
        private static void Drag(Vector3 move)
        {
            Input.SetKey(KeyCode.Mouse2, true);
            Engine.Run(1);
            Input.mousePosition += move;
            Engine.Run(1);
            Input.SetKey(KeyCode.Mouse2, false);
            Engine.Run(10);
        }

        /// <summary>
        /// An exercise made by the editor menu's buttons: new (from the goals page, where the exercise before was saved: Previous
        /// back to the first page), the wizard's parameters page (its toggles of Testland, the truck and the weather clicked where
        /// they are off), its next page (an evaluation mode's toggle clicked), the next (the time and the title typed), the goals
        /// page (a goal typed; their dialogs' aliases NAME_TITLE and NAME_GOAL), then save; the path of its .tm.
        /// </summary>
        private static string MakeByTheButtons(Transform menu, TrainingManagerEditorGlobalService editor, string weather, string time = null, string mode = null, string name = null)
        {
            var wizard = Object.FindObjectOfType<TMDialogManager>().WizardPagesController;
            Click(menu.Find("New"));
            for (var page = 0; page < wizard.Pages.Length && !wizard.Pages[0].Enabled; page++)
            {
                Click(wizard.PreviousButton.transform);
            }

            Assert.True(wizard.Pages[0].Enabled);

            foreach (var value in new[] { "Testland", "MERCEDES_ACTROS_TRAILER", weather })
            {
                var toggle = wizard.Pages[0].GetComponentsInChildren<Toggle>().Single(shown => shown.name == value);
                if (!toggle.isOn)
                {
                    toggle.OnPointerClick(new PointerEventData(EventSystem.current));
                }
            }

            Click(wizard.NextButton.transform);
            if (mode != null)
            {
                wizard.Pages[1].GetComponentsInChildren<Toggle>().Single(shown => shown.name == mode).OnPointerClick(new PointerEventData(EventSystem.current));
            }

            Click(wizard.NextButton.transform);
            Describe(name == null ? null : name + "_TITLE", name == null ? null : name[0] + name.Substring(1).ToLowerInvariant(), time);

            Click(wizard.NextButton.transform);
            if (name != null)
            {
                NewGoal(name + "_GOAL", "Goal of " + name, "1");
            }

            Click(menu.Find("Save"));
            return Path.Combine(editor.ExercisePath, editor.Exercise.Id + ".tm");
        }

        /// <summary>The aliases of the goals that a .tm holds.</summary>
        private static string[] Goals(string file) =>
            System.Xml.Linq.XDocument.Load(file).Descendants("goal").Select(goal => (string)goal.Attribute("alias")).ToArray();

        private static void Click(Transform button)
        {
            button.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        }

        /// <summary>The menu's launch button, the trainee logged in: the exercise loads into the editor's scene by the flow alone.</summary>
        private static void Launch(Player player, Transform menu)
        {
            BehindTheChecks.EnterCpf(player, BehindTheChecks.FreeTrainee);
            BehindTheChecks.RunTo(player, SimulatorFsm.MainMenu);
            Click(menu.Find("Launch"));
            Assert.True(Engine.RunUntil(() => player.Ready || player.FailReason != null, 1800) && player.Ready, player.FailReason);
        }

        /// <summary>An exercise made by the menu's buttons and launched into the editor's scene: the test gets its camera.</summary>
        internal static void InTheLaunchedEditor(Action<Player, Transform> test)
        {
            InTemporaryDirectory(() =>
            {
                var player = Editor();
                var editor = EditorService(player);
                try
                {
                    var menu = Object.FindObjectOfType<TMConfigMenu>().transform;
                    MakeByTheButtons(menu, editor, "SUNNY", "02:30");
                    Launch(player, menu);
                    test(player, Object.FindObjectsOfType<PlayMakerFSM>().Single(fsm => fsm.FsmName == "EditorCamera").transform);
                }
                finally
                {
                    Delete(editor);
                }
            });
        }

        /// <summary>The editor, booted behind the checks in its mode, with its menu shown.</summary>
        private static Player Editor()
        {
            var player = BehindTheChecks.Boot(Mode.TrainingManager);
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<TMConfigMenu>() != null, 600));
            Assert.False(player.Container.Resolve<TellaDor.Services.Audio.ISceneAudioService>().IsServiceReady);
            return player;
        }

        private static TrainingManagerEditorGlobalService EditorService(Player player)
        {
            return (TrainingManagerEditorGlobalService)player.Container.Resolve<ITrainingManagerEditorGlobalService>();
        }

        /// <summary>
        /// What the instructor does in the editor's menu, by its buttons: a new exercise, the first value of each parameter of
        /// the wizard, its title, its time and a goal.
        /// </summary>
        private static string AuthorInMenu(TrainingManagerEditorGlobalService editor)
        {
            var wizard = Object.FindObjectOfType<TMDialogManager>().WizardPagesController;
            Click(Object.FindObjectOfType<TMConfigMenu>().transform.Find("New"));
            foreach (var group in Object.FindObjectsOfType<ToggleGroupController>(true))
            {
                group.ChildPanel.transform.GetChild(0).GetComponent<Toggle>().OnPointerClick(new PointerEventData(EventSystem.current));
            }

            Click(wizard.NextButton.transform);
            Click(wizard.NextButton.transform);
            Describe("TM_TITLE", "Reach the trigger", "02:30");
            Click(wizard.NextButton.transform);
            NewGoal("TM_GOAL", "Cross the line", "2");
            return editor.Exercise.Id;
        }

        /// <summary>On the description page: the title typed in the locution dialog that its button opens (if any), and the time (if any).</summary>
        private static void Describe(string alias, string title, string time)
        {
            var dialogs = Object.FindObjectOfType<TMDialogManager>();
            if (alias != null)
            {
                Click(dialogs.GlobalExerciseParams.transform.Find("EditTitle"));
                Type(dialogs.LocutionAlias, alias);
                Type(dialogs.LocutionText, title);
                Click(dialogs.LocutionsDialogInstance.transform.Find("Accept"));
            }

            if (time != null)
            {
                Type(dialogs.GlobalExerciseParams.Timer.GetComponent<TMP_InputField>(), time);
            }
        }

        /// <summary>On the goals page: a new goal typed in the goal dialog that its add button opens.</summary>
        private static void NewGoal(string alias, string text, string count)
        {
            var dialogs = Object.FindObjectOfType<TMDialogManager>();
            Click(Object.FindObjectOfType<TMGoalsComponentController>().transform.Find("Add"));
            Type(dialogs.GoalText, text);
            Type(dialogs.GoalAlias, alias);
            Type(dialogs.GoalCount, count);
            Click(dialogs.GoalsDialogInstance.transform.Find("NewGoal"));
        }

        /// <summary>A field's text typed, then its edit ended.</summary>
        private static void Type(TMP_InputField field, string text)
        {
            field.text = text;
            field.DeactivateInputField();
        }

        /// <summary>
        /// The instructor saves the exercise and launches it into the editor's scene (through the flow, as a trainee's start would),
        /// right-clicks the map to add the spawn point and then the trigger (with its OnHit and OnExit scripts, each typed in the
        /// tab that its button selects), places a cone from the assets menu (right-clicked with the mouse, its OnHit script) and a
        /// car from the entities menu, and writes the exercise's OnStart and OnFinish scripts.
        /// </summary>
        private static void AuthorInScene(Player player)
        {
            var menu = Object.FindObjectOfType<TMConfigMenu>().transform;
            Click(menu.Find("Save"));
            Launch(player, menu);

            // The editor's camera flies over the map from above the scenery's spawn point; the traffic lanes and their connectors are drawn.
            var camera = Object.FindObjectsOfType<PlayMakerFSM>().Single(fsm => fsm.FsmName == "EditorCamera");
            Assert.Equal("Fly2D", camera.ActiveStateName);
            // The zoom slider of the editor's screen keeps the camera 40 m over the map (its value from the start).
            Object.FindObjectOfType<CameraZoomSlider>().GetComponent<Slider>().value = 40f;
            var lanes = Object.FindObjectOfType<TrainingManagerEditorTrafficService>();
            Assert.Equal(12, lanes.GetComponentsInChildren<TheKnightsOfUnity.LineRendererPro.LineRendererPro>().Length);
            // A pick on the map finds the lane under it (the east pavement, lane 3), the lane's point nearest to it, and the
            // point that follows the lane's start.
            Assert.Equal(3, lanes.GetTrafficLaneId(new Ray(new Vector3(6.5f, 50f, 12f), Vector3.down)));
            var nearest = lanes.NearestPoint(new Vector3(6.5f, 0f, 12f), 3);
            Assert.True(Vector3.Distance(new Vector3(6f, 0f, 10f), nearest.Position) < 0.01f);
            Assert.True(Vector3.Distance(new Vector3(6f, 0f, 15f), lanes.GetNeightbours(nearest, 3).Single().Position) < 0.01f);
            var start = new JALTALOR.ND.Traffic2.Traffic.TrafficPoint { Position = new Vector3(6f, 0f, -200f) };
            Assert.True(Vector3.Distance(new Vector3(6f, 0f, -195f), lanes.GetNeightbours(start, 3).Single().Position) < 0.01f);

            var editorScene = (TrainingManagerEditorSceneService)player.Container.Resolve<ITrainingManagerEditorSceneService>();
            var addItem = Object.FindObjectOfType<AddItemController>();
            editorScene.OnClick(new Vector3(40f, 0f, 10f), null, (int)KeyboardKeyEventTerminology.TellaDor_Pressed_RightMouse);
            Assert.True(addItem.GetPanelTransform().gameObject.activeSelf);
            Click(addItem.GetPanelTransform().Find("SpawnPoint"));
            editorScene.OnClick(new Vector3(45f, 0f, 10f), null, (int)KeyboardKeyEventTerminology.TellaDor_Pressed_RightMouse);
            Click(addItem.GetPanelTransform().Find("Trigger"));

            // The menu's assets: the signals' button opens the list, the cone's button places one at the next click on the map.
            var runtimeMenu = Object.FindObjectOfType<TMRuntimeMenu>().transform;
            Click(runtimeMenu.Find("OpenAssetsMenu"));
            var assets = runtimeMenu.GetComponentInChildren<AssetsPanelController>();
            var signals = assets.GetPanelTransform().Find("Signals");
            signals.GetComponent<Button>().onClick.Invoke();
            signals.GetComponentInChildren<AssetsPanelController>().ItemsParent.Find("Cone").GetComponent<Button>().onClick.Invoke();
            editorScene.OnClick(new Vector3(40f, 0f, 9f), null, (int)KeyboardKeyEventTerminology.TellaDor_Pressed_LeftMouse);

            // A right-click on the trigger or the cone (the mouse where the editor's camera sees it) opens its options, with the
            // tabs of its scripts, which its button saves; another closes them.
            Assert.True(Engine.RunUntil(() => Mathf.Abs(camera.transform.position.y - 40f) < 0.01f, 300));
            void RightClick(Transform item, PanelController panel, bool opens = true)
            {
                TrainingManagerSceneEditorTests.Click(player, item.position, KeyCode.Mouse1);
                Assert.Equal(opens, panel.GetPanelTransform().gameObject.activeSelf);
            }

            var trigger = Object.FindObjectOfType<TriggerController>();
            RightClick(trigger.transform, trigger);
            TrainingManagerSceneEditorTests.Typed(trigger, "OnHit", OnHit);
            TrainingManagerSceneEditorTests.Typed(trigger, "OnExit", OnExit);
            Click(trigger.GetPanelTransform().Find("SaveScripts"));
            RightClick(trigger.transform, trigger, false);

            var cone = Object.FindObjectsOfType<MojoSharp.SmartObjects.SmartAsset>().Single(asset => asset.name.StartsWith("Cone_")).transform;
            var options = cone.GetComponentInChildren<AssetController>(true);
            RightClick(cone, options);
            TrainingManagerSceneEditorTests.Typed(options, "OnHit", ConeOnHit);
            Click(options.GetPanelTransform().Find("SaveScripts"));

            // The menu's entities: the car's button places a parked car at the next click on the map.
            Click(runtimeMenu.Find("OpenEntitiesMenu"));
            runtimeMenu.GetComponentInChildren<EntitiesPanelController>().GetPanelTransform().Find("Car").GetComponent<Button>().onClick.Invoke();
            editorScene.OnClick(new Vector3(30f, 0f, 30f), null, (int)KeyboardKeyEventTerminology.TellaDor_Pressed_LeftMouse);

            var scripts = Object.FindObjectOfType<TMRuntimeMenu>().RuntimeScripts;
            Click(runtimeMenu.Find("OpenRuntimeScripts"));
            var check = Object.FindObjectOfType<TMRuntimeDialog>().MessagesText;
            var onStart = TrainingManagerSceneEditorTests.Typed(scripts, "OnStart", "Environment.ChangeWeather(;");
            Click(scripts.GetPanelTransform().Find("ValidateScript"));
            Assert.NotEqual("OK", check.text);
            onStart.text = OnStart;
            Click(scripts.GetPanelTransform().Find("ValidateScript"));
            Assert.Equal("OK", check.text);
            TrainingManagerSceneEditorTests.Typed(scripts, "OnFinish", OnFinish);
            Click(scripts.GetPanelTransform().Find("SaveScripts"));
        }

        /// <summary>The exercise's folder and zip, which the editor saves among the application's streaming assets.</summary>
        private static void Delete(TrainingManagerEditorGlobalService editor)
        {
            if (editor.Exercise != null)
            {
                Directory.Delete(editor.ExercisePath, true);
                File.Delete(editor.ExercisePath + ".zip");
            }
        }

        /// <summary>The start's ./TrainingManager folder is the working directory's: each test has its own.</summary>
        private static void InTemporaryDirectory(Action test)
        {
            var previous = Directory.GetCurrentDirectory();
            var temporary = Directory.CreateTempSubdirectory("tm-").FullName;
            Directory.SetCurrentDirectory(temporary);
            // The start's data (its Temp folder, with the process's log, which stays open from one test to the next) is the
            // tests' own: a log opened in this folder could not be closed by the next test's start.
            Directory.CreateSymbolicLink(Path.Combine(temporary, "Temp"), Directory.CreateDirectory(Path.Combine(previous, "Temp")).FullName);
            try
            {
                test();
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
                Directory.Delete(temporary, true);
            }
        }
    }
}
