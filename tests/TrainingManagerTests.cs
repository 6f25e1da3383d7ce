using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Host;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TellaDor.SimulatorModes;
using TMPro;
using TrainingManager;
using TrainingManager.UI;
using TrainingManager.Utils;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    public class TrainingManagerTests
    {
        [Fact]
        public void AnExerciseAuthoredInTheEditorIsSavedAndValidated()
        {
            InTemporaryDirectory(() =>
            {
                var editor = Editor();
                try
                {
                    Author(editor);
                    var exercise = File.ReadAllText(Path.Combine(editor.ExercisePath, editor.Exercise.Id + ".tm"));
                    Assert.Contains("<goal alias=\"TM_GOAL\" repetitions=\"2\" />", exercise);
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
        public void AnExerciseInTheTrainingManagerFolderIsRunFromTheStart()
        {
            InTemporaryDirectory(() =>
            {
                var editor = Editor();
                string id;
                try
                {
                    id = Author(editor, true);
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

                // Its steps ran: the vehicle at the initial spawn point, then the OnStart script: the weather, the goal
                // counted once before the locution and once after it was spoken, which the goals panel reads.
                var vehicle = player.Container.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Transform.position;
                Assert.True(Vector3.Distance(vehicle, new Vector3(40f, 0f, 10f)) < 5f, vehicle.ToString());
                Assert.Equal(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.RAINY, player.Container.Resolve<TellaDor.Services.EnvironmentService.IEnvironmentService>().EnvironmentConfig.CurrentWeather);
                Assert.Contains(spoken, line => line.EndsWith("[RTVoice] Cross the line"));
                Assert.Equal("TM_GOAL", trainingManager.GetObjectives().Single().Alias);
                Assert.Equal(2, scene.GetObjective(trainingManager.GetObjectives()[0]).GoalValue);
            });
        }

        /// <summary>The editor, booted behind the checks in its mode, with its menu shown.</summary>
        private static TrainingManagerEditorGlobalService Editor()
        {
            var player = BehindTheChecks.Boot(Mode.TrainingManager);
            Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<TMConfigMenu>() != null, 600));
            return (TrainingManagerEditorGlobalService)player.Container.Resolve<ITrainingManagerEditorGlobalService>();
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

        /// <summary>What the instructor does in the editor's menu: a new exercise, its parameters, title, time and a goal.</summary>
        private static string Author(TrainingManagerEditorGlobalService editor, bool withItems = false)
        {
            var menu = UnityEngine.Object.FindObjectOfType<TMConfigMenu>();
            var dialogs = UnityEngine.Object.FindObjectOfType<TMDialogManager>();
            menu.CreateExerciseTemplate();
            dialogs.WizardPagesController.Activate();
            foreach (var group in UnityEngine.Object.FindObjectsOfType<ToggleGroupController>(true))
            {
                group.ChildPanel.transform.GetChild(0).GetComponent<Toggle>().isOn = true;
            }

            dialogs.WizardPagesController.NextButton.onClick.Invoke();
            dialogs.IsTitle(true);
            dialogs.LocutionAlias.text = "TM_TITLE";
            dialogs.LocutionText.text = "Reach the trigger";
            dialogs.StoreLocution();
            var time = UnityEngine.Object.FindObjectOfType<TimerController>(true);
            time.GetComponent<TMP_InputField>().text = "02:30";
            time.Validate();
            dialogs.GoalAlias.text = "TM_GOAL";
            dialogs.GoalText.text = "Cross the line";
            dialogs.GoalCount.text = "2";
            dialogs.StoreGoal();
            if (withItems)
            {
                editor.TMSpawnPointsManager.AddOrModify("SpawnPoint", new Vector3(40f, 0f, 10f), Vector3.zero, Vector3.one, true, true, 0);
                editor.TMTriggersManager.AddOrModify("Trigger", new Vector3(60f, 0f, 10f), Vector3.zero, new Vector3(15, 15, 15), true, true, 0);
                var folder = Path.GetFileName(editor.ExercisePath);
                editor.Exercise.TrainingManagerExercise.RuntimeScripts.Add(new TMScript { MethodName = "OnStart", FileName = "Runtime_OnStart", Folder = folder });
                MojoSharp.IO.FileIO.WriteScript("Environment.ChangeWeather(\"RAINY\");\nObjective.Increase(\"TM_GOAL\");\nLocution.Play(\"TM_GOAL\", true);\nObjective.Increase(\"TM_GOAL\");", folder, "Runtime_OnStart");
            }

            menu.SaveExerciseTemplate();
            return editor.Exercise.Id;
        }

        /// <summary>The start's ./TrainingManager folder is the working directory's: each test has its own.</summary>
        private static void InTemporaryDirectory(Action test)
        {
            var previous = Directory.GetCurrentDirectory();
            var temporary = Directory.CreateTempSubdirectory("tm-").FullName;
            Directory.SetCurrentDirectory(temporary);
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
