using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MojoSharp;
using MojoSharp.Machine;
using MojoSharp.SmartObjects;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using TMPro;
using TrainingManager;
using TrainingManager.UI;
using TrainingManager.Utils;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UnityEngine.Video;
using Zenject;

namespace Host
{
    /// <summary>
    /// The Training Manager's scene service, which builds and runs a .tm exercise, and its editor (its mode), made from
    /// the project's own classes in their plainest working form. The editor's part:
    /// the menu in which the instructor creates an exercise (the wizard of its parameters, evaluation, title and
    /// description, time and goals, and the dialogs of its locutions and goals). The editor shows its menu once the
    /// global services are ready, as its own scene would be loaded after the boot: the menu's lists come from them.
    /// </summary>
    public static class TrainingManagerPrefabs
    {
        /// <summary>The exercise parameters that the wizard's first page chooses: scenery, vehicle and weather.</summary>
        public static readonly string[] WizardParameters = { "SCENARIO", "VEHICLE_TYPE", "WEATHER_TYPE" };

        public static void Build(Mode mode, DiContainer container)
        {
            GameObject menu = null;
            var building = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                BuildSceneService();
                if (mode == Mode.TrainingManager)
                {
                    menu = BuildMenu();
                }
            }
            finally
            {
                Engine.BuildingAsset = building;
            }

            if (menu != null)
            {
                container.Resolve<GlobalOrchestratorFromList>().OnInitializationComplete += () => ShowMenu(container, menu);
            }
        }

        /// <summary>
        /// The scene service of a Training Manager exercise that the start runs: the MojoSharp manager that keeps the
        /// scripts' context (with its main thread helper), the exercise's and the user vehicle's smart objects, and the
        /// prefabs of the spawn points and triggers that the exercise places (a trigger shows its halo around it).
        /// </summary>
        private static void BuildSceneService()
        {
            var service = Resources.CreatePrefab("TrainingManager/TrainingManagerSceneService");
            service.AddComponent<MainThreadHelper>();
            service.AddComponent<MojoManager>();
            service.AddComponent<SmartExercise>();
            service.AddComponent<SmartUserVehicle>();
            var prefabs = service.AddComponent<TrainingManagerScenePrefabs>();
            service.AddComponent<TrainingManagerSceneService>();

            prefabs.SpawnPointPrefab = Resources.CreatePrefab("TrainingManager/SpawnPoint");
            prefabs.SpawnPointPrefab.AddComponent<BoxCollider>().isTrigger = true;
            prefabs.SpawnPointPrefab.AddComponent<SmartSpawnPoint>();

            prefabs.TriggerPrefab = Resources.CreatePrefab("TrainingManager/Trigger");
            prefabs.TriggerPrefab.AddComponent<BoxCollider>().isTrigger = true;
            var trigger = prefabs.TriggerPrefab.AddComponent<SmartTrigger>();
            var halo = Resources.CreatePrefab("TrainingManager/Halo");
            halo.AddComponent<MeshRenderer>();
            typeof(SmartTrigger).GetField("Halos", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(trigger, new List<GameObject> { halo });
        }

        /// <summary>
        /// Loads the menu as a scene loads: its objects are injected before they wake up, while they are active (the
        /// toggle groups fill their values from the active hierarchy, so they get theirs once it is awake: they do nothing
        /// on waking).
        /// </summary>
        private static void ShowMenu(DiContainer container, GameObject prefab)
        {
            var menu = (GameObject)Object.Instantiate(prefab);
            var groups = menu.GetComponentsInChildren<ToggleGroupController>(true);
            foreach (var behaviour in menu.GetComponentsInChildren<MonoBehaviour>(true).Except(groups))
            {
                container.Inject(behaviour);
            }

            menu.SetActive(true);
            foreach (var group in groups)
            {
                container.Inject(group);
            }

            // The toggle item's persistent call, which Unity keeps on each copy of it: a toggle switched on chooses its value.
            foreach (var exerciseToggle in menu.GetComponentsInChildren<ExerciseToggle>(true))
            {
                exerciseToggle.GetComponent<Toggle>().onValueChanged.AddListener(exerciseToggle.HandleToggleEvent);
            }
        }

        private static GameObject BuildMenu()
        {
            var menu = Resources.CreatePrefab("TrainingManager/TMConfigMenu");
            menu.AddComponent<RectTransform>();
            menu.AddComponent<TMConfigMenu>();
            var dialogs = menu.AddComponent<TMDialogManager>();

            var wizard = Child(menu, "Wizard").AddComponent<WizardPagesController>();
            wizard.PreviousButton = Child(wizard.gameObject, "Previous").AddComponent<Button>();
            wizard.NextButton = Child(wizard.gameObject, "Next").AddComponent<Button>();

            var parameters = Page(wizard, "Parameters");
            var toggleItem = ToggleItem();
            foreach (var parameter in WizardParameters)
            {
                AddToggleGroup(parameters, parameter, toggleItem);
            }

            var evaluation = Page(wizard, "Evaluation").AddComponent<StaticExerciseObjetiveController>();
            evaluation.Objectives = Child(evaluation.gameObject, "Objectives").AddComponent<Toggle>();
            evaluation.Points = Child(evaluation.gameObject, "Points").AddComponent<Toggle>();
            evaluation.Evaluation = Child(evaluation.gameObject, "Evaluation").AddComponent<Toggle>();

            var description = Page(wizard, "Description").AddComponent<GlobalExerciseParamsController>();
            description.TitleText = Child(description.gameObject, "Title").AddComponent<TextMeshProUGUI>();
            description.DescriptionText = Child(description.gameObject, "Description").AddComponent<TextMeshProUGUI>();
            var time = Child(description.gameObject, "Time");
            time.AddComponent<TMP_InputField>();
            description.Timer = time.AddComponent<TimerController>();
            dialogs.GlobalExerciseParams = description;

            var goals = Page(wizard, "Goals").AddComponent<TMGoalsComponentController>();
            goals.TableTmExerciseGoals = Child(goals.gameObject, "Table").AddComponent<TableExerciseGoals>();
            goals.TableTmExerciseGoals.DefaultItem = GoalRow(goals.TableTmExerciseGoals.gameObject);
            dialogs.WizardPagesController = wizard;

            // The goal and locution dialogs, closed until their buttons open them.
            dialogs.GoalsDialogInstance = Child(menu, "GoalsDialog");
            goals.GoalsDialog = dialogs.GoalsDialogInstance.AddComponent<GoalsDialog>();
            goals.GoalsDialog.ListViewGoals = Child(dialogs.GoalsDialogInstance, "Goals").AddComponent<ListViewGoals>();
            var goalItem = Child(goals.GoalsDialog.ListViewGoals.gameObject, "Goal").AddComponent<ListViewGoalComponent>();
            goalItem.GoalDescription = goalItem.gameObject.AddComponent<Text>();
            goals.GoalsDialog.ListViewGoals.DefaultItem = goalItem;
            dialogs.GoalText = Child(dialogs.GoalsDialogInstance, "Text").AddComponent<TMP_InputField>();
            dialogs.GoalAlias = Child(dialogs.GoalsDialogInstance, "Alias").AddComponent<TMP_InputField>();
            dialogs.GoalCount = Child(dialogs.GoalsDialogInstance, "Count").AddComponent<TMP_InputField>();
            dialogs.GoalsDialogInstance.SetActive(false);

            dialogs.LocutionsDialogInstance = Child(menu, "LocutionsDialog");
            dialogs.LocutionText = Child(dialogs.LocutionsDialogInstance, "Text").AddComponent<TMP_InputField>();
            dialogs.LocutionAlias = Child(dialogs.LocutionsDialogInstance, "Alias").AddComponent<TMP_InputField>();
            dialogs.LocutionsDialogInstance.SetActive(false);

            // The previews of the exercise's starting image and video.
            dialogs.Avatars = new List<Image> { Child(menu, "Avatar").AddComponent<Image>() };
            dialogs.VideoPreviewerGo = Child(menu, "VideoPreviewer");
            dialogs.VideoPreviewers = new List<VideoPlayer> { dialogs.VideoPreviewerGo.AddComponent<VideoPlayer>() };
            dialogs.VideoPreviewerGo.SetActive(false);

            wizard.Pages = wizard.GetComponentsInChildren<WizardPage>(true);
            menu.SetActive(false);
            return menu;
        }

        /// <summary>A wizard page (the wizard shows one of them when it is activated).</summary>
        private static GameObject Page(WizardPagesController wizard, string name)
        {
            var page = Child(wizard.gameObject, name);
            page.AddComponent<WizardPage>();
            return page;
        }

        /// <summary>
        /// The toggles of a parameter's values: the controller makes one from the item for each value that the product's
        /// exercise allows, in the group that keeps one of them on.
        /// </summary>
        private static void AddToggleGroup(GameObject page, string parameter, Toggle item)
        {
            var group = Child(page, parameter).AddComponent<ToggleGroupController>();
            group.ParamToPopulate = parameter;
            group.ToggleGroup = group.gameObject.AddComponent<ToggleGroup>();
            group.ChildPanel = Child(group.gameObject, "Values");
            group.ToggleItem = item;
        }

        /// <summary>The prefab of a value's toggle, with its label.</summary>
        private static Toggle ToggleItem()
        {
            var item = Resources.CreatePrefab("TrainingManager/ParamToggle");
            item.AddComponent<RectTransform>();
            item.AddComponent<ExerciseToggle>();
            Child(item, "Label").AddComponent<TextMeshProUGUI>();
            return item.AddComponent<Toggle>();
        }

        /// <summary>A row of the goals table: the goal's text, alias and repetitions, and its delete button.</summary>
        private static TableRowExerciseGoalComponent GoalRow(GameObject table)
        {
            var row = Child(table, "Row").AddComponent<TableRowExerciseGoalComponent>();
            row.GoalTitle = Child(row.gameObject, "Title").AddComponent<Text>();
            row.GoalVariable = Child(row.gameObject, "Alias").AddComponent<Text>();
            row.GoalRepetitions = Child(row.gameObject, "Repetitions").AddComponent<InputField>();
            row.DeleteButton = Child(row.gameObject, "Delete").AddComponent<Button>();
            return row;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.AddComponent<RectTransform>();
            child.transform.SetParent(parent.transform, false);
            return child;
        }
    }
}
