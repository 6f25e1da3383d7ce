using System.IO;
using System.Linq;
using Host;
using MojoSharp.IO;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TMPro;
using TrainingManager;
using UIWidgets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Program.Tests
{
    /// <summary>
    /// The Training Manager's editor, launched into its scene, by clicks on the map, on its panels' buttons and typed fields
    /// alone; then the exercise saved and opened again by the menu's buttons.
    /// </summary>
    public class TrainingManagerSceneEditorTests
    {
        [Fact]
        public void TheAddItemPanelsButtonsAddASpawnPointAndATriggerWhereTheMapWasRightClicked()
        {
            TrainingManagerTests.InTheLaunchedEditor((player, camera) =>
            {
                Add<SpawnPointController>(player, "SpawnPoint", Road(20f, 5f));
                Add<TriggerController>(player, "Trigger", Road(-20f, -5f));

                var exercise = SavedAndReopened(player).Exercise.TrainingManagerExercise;
                OnMap(Road(20f, 5f), exercise.SpawnPoints.Single().Position);
                OnMap(Road(-20f, -5f), exercise.Triggers.Single().Position);
            });
        }

        [Fact]
        public void EachItemsOptionsApplyTheirTypedFieldsOrDeleteIt()
        {
            TrainingManagerTests.InTheLaunchedEditor((player, camera) =>
            {
                // The spawn point's name, position and initial flag, and the trigger's size, applied by their options' buttons.
                var spawnPoint = Add<SpawnPointController>(player, "SpawnPoint", Road(20f, 5f)).transform;
                var options = Open(player, spawnPoint);
                Type(spawnPoint, "name", "Start");
                Type(spawnPoint, "pX", "22");
                Type(spawnPoint, "pZ", "8");
                spawnPoint.Find("initial").GetComponent<Toggle>().OnPointerClick(new PointerEventData(EventSystem.current));
                Click(options.Find("ModifySpawnPoint"));
                OnMap(Road(22f, 8f), spawnPoint.position);
                var trigger = Add<TriggerController>(player, "Trigger", Road(-20f, -5f)).transform;
                options = Open(player, trigger);
                Type(trigger, "sX", "4");
                Type(trigger, "sY", "3");
                Type(trigger, "sZ", "2");
                Click(options.Find("ModifyTrigger"));
                Assert.Equal(new Vector3(4f, 3f, 2f), trigger.localScale);

                // A cone placed from the assets menu and moved by its options; a car placed from the entities menu and deleted by its.
                var menu = Object.FindObjectOfType<TMRuntimeMenu>().transform;
                Click(menu.Find("OpenAssetsMenu"));
                var signals = menu.GetComponentInChildren<AssetsPanelController>().GetPanelTransform().Find("Signals");
                Click(signals);
                Click(signals.GetComponentInChildren<AssetsPanelController>().ItemsParent.Find("Cone"));
                Click(player, Road(20f, -10f), KeyCode.Mouse0);
                var cone = Object.FindObjectOfType<AssetController>().transform.parent;
                options = Open(player, cone);
                Type(cone, "pX", "18");
                Click(options.Find("ModifyAsset"));
                OnMap(Road(18f, -10f), cone.position);
                Click(menu.Find("OpenEntitiesMenu"));
                Click(menu.GetComponentInChildren<EntitiesPanelController>().GetPanelTransform().Find("Car"));
                Click(player, Road(15f, 15f), KeyCode.Mouse0);
                var car = Object.FindObjectOfType<EntityController>().transform.parent;
                Click(Open(player, car).Find("DeleteEntity"));
                Engine.Run(1);
                Assert.True(car == null);

                var exercise = SavedAndReopened(player).Exercise.TrainingManagerExercise;
                var start = exercise.SpawnPoints.Single();
                Assert.Equal("Start", start.Name);
                OnMap(Road(22f, 8f), start.Position);
                Assert.False(start.InitialSpawnPoint);
                Assert.Equal(new Vector3(4f, 3f, 2f), exercise.Triggers.Single().Size);
                OnMap(Road(18f, -10f), exercise.Assets.Single().Position);
                Assert.Empty(exercise.Entities);
            });
        }

        [Fact]
        public void AnItemAddedAfterAnotherOfItsKindWasDeletedHasANameOfItsOwnAndTheExerciseIsSaved()
        {
            TrainingManagerTests.InTheLaunchedEditor((player, camera) =>
            {
                var first = Add<TriggerController>(player, "Trigger", Road(-20f, -5f)).transform;
                Add<TriggerController>(player, "Trigger", Road(20f, 5f));
                Click(Open(player, first).Find("DeleteTrigger"));
                Engine.Run(1);
                Add<TriggerController>(player, "Trigger", Road(15f, 15f));

                var triggers = SavedAndReopened(player).Exercise.TrainingManagerExercise.Triggers;
                Assert.Equal(2, triggers.Select(trigger => trigger.Name).Distinct().Count());
            });
        }

        [Fact]
        public void ATriggersScriptsAndTheExercisesOnStartAndOnFinishAreCheckedAndSavedByTheirPanelsButtons()
        {
            TrainingManagerTests.InTheLaunchedEditor((player, camera) =>
            {
                // The trigger's OnHit, its first tab: a bad script's check shows its error, a good one's OK.
                var trigger = Add<TriggerController>(player, "Trigger", Road(-20f, -5f));
                var options = Open(player, trigger.transform);
                var dialog = Object.FindObjectOfType<TMRuntimeDialog>();
                var onHit = Typed(trigger, "OnHit", "Environment.ChangeWeather(;");
                Click(options.Find("ValidateScript"));
                Assert.StartsWith("Line 1, column 27: Unexpected ;", dialog.MessagesText.text);
                Click(dialog.DialogPanel.transform.Find("Close"));
                Assert.False(dialog.DialogPanel.activeSelf);
                onHit.text = "Environment.ChangeDayTime(\"NIGHT\");";
                Click(options.Find("ValidateScript"));
                Assert.Equal("OK", dialog.MessagesText.text);
                // Its OnExit, in the tab that its button selects.
                Typed(trigger, "OnExit", "Environment.ChangeDayTime(\"DAY\");");
                Click(options.Find("ValidateScript"));
                Assert.Equal("OK", dialog.MessagesText.text);
                Click(options.Find("SaveScripts"));

                // The exercise's OnStart and OnFinish, in the menu's scripts panel.
                var scripts = Object.FindObjectOfType<TMRuntimeMenu>().RuntimeScripts;
                Click(scripts.transform.parent.Find("OpenRuntimeScripts"));
                Typed(scripts, "OnStart", "Environment.ChangeWeather(\"RAINY\");");
                Click(scripts.GetPanelTransform().Find("ValidateScript"));
                Assert.Equal("OK", dialog.MessagesText.text);
                Typed(scripts, "OnFinish", "Environment.ChangeWeather(\"SUNNY\");");
                Click(scripts.GetPanelTransform().Find("ValidateScript"));
                Assert.Equal("OK", dialog.MessagesText.text);
                Click(scripts.GetPanelTransform().Find("SaveScripts"));

                var exercise = SavedAndReopened(player).Exercise.TrainingManagerExercise;
                Assert.Equal("Environment.ChangeDayTime(\"NIGHT\");", Script(exercise.Triggers.Single().Scripts.Single(script => script.MethodName == "OnHit")));
                Assert.Equal("Environment.ChangeDayTime(\"DAY\");", Script(exercise.Triggers.Single().Scripts.Single(script => script.MethodName == "OnExit")));
                Assert.Equal("Environment.ChangeWeather(\"RAINY\");", Script(exercise.RuntimeScripts.Single(script => script.MethodName == "OnStart")));
                Assert.Equal("Environment.ChangeWeather(\"SUNNY\");", Script(exercise.RuntimeScripts.Single(script => script.MethodName == "OnFinish")));
            });
        }

        [Fact]
        public void TheLocutionsPanelAddsAndDeletesTheExercisesLocutions()
        {
            TrainingManagerTests.InTheLaunchedEditor((player, camera) =>
            {
                var locutions = Object.FindObjectOfType<TMRuntimeMenu>().GetComponentInChildren<LocutionsController>();
                Click(locutions.transform.Find("OpenLocutions"));
                var dialog = locutions.LocutionsDialogInstance.GetComponent<LocutionsDialogController>();
                foreach (var locution in new[] { "TM_HELLO Hello", "TM_BYE Goodbye" })
                {
                    Click(locutions.GetPanelTransform().Find("OpenLocutionsDialog"));
                    dialog.LocutionAlias.text = locution.Split(' ')[0];
                    dialog.LocutionText.text = locution.Split(' ')[1];
                    Click(dialog.transform.Find("Store"));
                    Assert.False(dialog.gameObject.activeSelf);
                }

                Engine.Run(1);
                Assert.Equal(new[] { "TM_HELLO Hello", "TM_BYE Goodbye" }, Rows(locutions));
                Click(locutions.LocutionsContainer.Find("TM_HELLO").GetChild(2));
                Engine.Run(1);
                Assert.Equal(new[] { "TM_BYE Goodbye" }, Rows(locutions));

                Assert.Equal(new[] { "TM_BYE" }, SavedAndReopened(player).GetLocutions().Select(locution => locution.Alias));
            });
        }

        /// <summary>A right-click on the map at the point, then the add-item panel's button: the item that it added.</summary>
        private static T Add<T>(Player player, string button, Vector3 point) where T : Component
        {
            Click(player, point, KeyCode.Mouse1);
            var panel = Object.FindObjectOfType<AddItemController>().GetPanelTransform();
            Assert.True(panel.gameObject.activeSelf);
            Click(panel.Find(button));
            Assert.False(panel.gameObject.activeSelf);
            return Object.FindObjectsOfType<T>().Single(item => Vector3.Distance(point, item.transform.position) < 0.01f);
        }

        /// <summary>A right-click on the placed item: its options panel, shown.</summary>
        private static Transform Open(Player player, Transform item)
        {
            Click(player, item.position, KeyCode.Mouse1);
            var options = item.GetComponentInChildren<PanelController>().GetPanelTransform();
            Assert.True(options.gameObject.activeSelf);
            return options;
        }

        /// <summary>A click of the mouse's button where the point is seen from the editor's camera.</summary>
        internal static void Click(Player player, Vector3 point, KeyCode button)
        {
            var view = player.Container.Resolve<IAWSCameraService>().MainCamera.GetComponent<Camera>().WorldToViewportPoint(point);
            Input.mousePosition = new Vector3(view.x * Screen.width, view.y * Screen.height, 0f);
            Input.SetKey(button, true);
            Engine.Run(2);
            Input.SetKey(button, false);
            Engine.Run(1);
        }

        private static void Click(Transform button)
        {
            button.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        }

        /// <summary>The text typed in the item's field of that name.</summary>
        private static void Type(Transform item, string field, string text)
        {
            item.GetComponentsInChildren<InputField>(true).Single(input => input.name == field).text = text;
        }

        /// <summary>The script typed in the panel's tab of the method, selected by a click on its button.</summary>
        internal static InputField Typed(PanelController panel, string method, string script)
        {
            var tabs = panel.GetComponentInChildren<Tabs>();
            Click(tabs.Container.Find(method));
            var tab = tabs.SelectedTab;
            Assert.Equal(method, tab.Name);
            var input = tab.TabObject.GetComponent<InputField>();
            input.text = script;
            return input;
        }

        /// <summary>A point of Testland's road, whose top is 0.4 m under its spawn points.</summary>
        private static Vector3 Road(float x, float z) => new Vector3(x, -0.4f, z);

        private static void OnMap(Vector3 expected, Vector3 actual)
        {
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual.ToString());
        }

        /// <summary>The alias and text of each row of the locutions panel.</summary>
        private static string[] Rows(LocutionsController locutions) =>
            locutions.LocutionsContainer.Cast<Transform>().Select(row => row.GetChild(0).GetComponent<TextMeshProUGUI>().text + " " + row.GetChild(1).GetComponent<TextMeshProUGUI>().text).ToArray();

        private static string Script(TMScript script) => string.Join("\n", FileIO.ReadScript(script.Folder, script.FileName));

        /// <summary>The menu's save button, then its open button on the .tm saved (chosen in the file dialog): the editor, which holds the exercise opened.</summary>
        private static TrainingManagerEditorGlobalService SavedAndReopened(Player player)
        {
            var editor = (TrainingManagerEditorGlobalService)player.Container.Resolve<ITrainingManagerEditorGlobalService>();
            var menu = Object.FindObjectOfType<TMConfigMenu>().transform;
            Click(menu.Find("Save"));
            using (new KeyboardLines(new StringReader("file " + Path.Combine(editor.ExercisePath, editor.Exercise.Id + ".tm"))))
            {
                Engine.Run(1);
            }

            Click(menu.Find("Open"));
            return editor;
        }
    }
}
