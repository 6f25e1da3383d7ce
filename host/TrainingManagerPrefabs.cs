using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using MojoSharp;
using MojoSharp.Machine;
using MojoSharp.SmartObjects;
using TellaDor.Services;
using TellaDor.Services.Registry;
using TellaDor.SimulatorModes;
using TMPro;
using TrainingManager;
using TrainingManager.UI;
using TrainingManager.Utils;
using UIWidgets;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using UnityEngine.Video;
using Zenject;
using static Host.Fields;
using static Host.Parts;

namespace Host
{
    /// <summary>
    /// The Training Manager's Unity assets and scene objects, made from the project's own classes in their plainest
    /// working form: the scene service that builds and runs a .tm exercise (a Resources prefab, bound when the start runs
    /// one), the assets and entities of its registry, and, in its mode, the exercise editor: its scene services' prefabs
    /// (the editor with the items it places, its camera and its FSM, the traffic lanes' overlay), its scene (the input on
    /// the map, the runtime scripts' panel, the assets and entities menus, the add-item panel, the script check dialog),
    /// and the menu in which the instructor creates an exercise or opens one, saves and launches it (the wizard of its
    /// parameters, evaluation, title and description, time and goals, and the dialogs of its locutions and goals). The
    /// scenery's traffic network that its overlay draws is Testland's (TrafficScene). The editor shows its menu once the global services are ready,
    /// as its own scene would be loaded after the boot: the menu's lists come from them.
    /// </summary>
    public static class TrainingManagerPrefabs
    {
        /// <summary>The exercise parameters that the wizard's first page chooses: scenery, vehicle and weather.</summary>
        private static readonly string[] WizardParameters = { "SCENARIO", "VEHICLE_TYPE", "WEATHER_TYPE" };

        public static void Build(Mode mode, DiContainer container)
        {
            GameObject menu = null;
            AssetsPanelController assets = null;
            EntitiesPanelController entities = null;
            var building = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                BuildSceneService();
                var assetsList = BuildAssets();
                var entitiesList = BuildEntities();
                if (mode == Mode.TrainingManager)
                {
                    BuildEditorServices();
                    menu = BuildMenu();
                    assets = BuildAssetsMenu(assetsList);
                    entities = BuildEntitiesMenu(entitiesList);
                }
            }
            finally
            {
                Engine.BuildingAsset = building;
            }

            if (mode == Mode.TrainingManager)
            {
                AddEditorScene(container, assets, entities);
                container.Resolve<GlobalOrchestratorFromList>().OnInitializationComplete += () => ShowMenu(container, menu);
            }
        }

        /// <summary>
        /// The editor's scene services: the editor (with the spawn point and the trigger that it places, each with its
        /// options panel and the script tabs of its smart methods), its camera (a logic camera whose FSM, on "Start", flies
        /// it over the map in 2D, or in 3D on the 3D mode signal) and the traffic lanes' overlay.
        /// </summary>
        private static void BuildEditorServices()
        {
            var editor = Resources.CreatePrefab("TrainingManager/TrainingManagerEditorSceneService").AddComponent<TrainingManagerEditorSceneService>();
            editor.SpawnPointPrefab = EditorItem<SmartSpawnPoint, SpawnPointController>("TM_SpawnPoint", "_icon", "_arrow", "_name", "_pX", "_pY", "_pZ", "_angle", "_initial", "_enabled");
            editor.TriggerPrefab = EditorItem<SmartTrigger, TriggerController>("TM_Trigger", "_name", "_pX", "_pY", "_pZ", "_rX", "_rY", "_rZ", "_sX", "_sY", "_sZ", "_enabled");
            editor.OptionsPanelOffset = new Vector3(0f, 5f, 0f);
            editor.AssetsPanelGo = OptionsPanel<SmartAsset, AssetController>("TM_AssetOptions", "_name", "_pX", "_pY", "_pZ", "_rX", "_rY", "_rZ", "_sX", "_sY", "_sZ", "_collisionable", "_transparency", "_enabled");
            editor.EntitiesPanelGo = OptionsPanel<SmartAsset, EntityController>("TM_EntityOptions", "_name", "_pX", "_pY", "_pZ", "_rX", "_rY", "_rZ", "_sX", "_sY", "_sZ", "_collisionable", "_transparency",
                "_trafficRoute", "_initialSpeed", "_finalSpeed", "_speed", "_acceleration", "_enabled");

            // The buttons of each item's options: its fields' values applied, the item deleted, the selected tab's script checked,
            // the scripts of its tabs saved.
            var spawnPoint = editor.SpawnPointPrefab.GetComponent<SpawnPointController>();
            PanelButtons(spawnPoint, spawnPoint.ModifySpawnPoint, spawnPoint.DeleteSpawnPoint, spawnPoint.ValidateScript, spawnPoint.SaveScripts);
            var trigger = editor.TriggerPrefab.GetComponent<TriggerController>();
            PanelButtons(trigger, trigger.ModifyTrigger, trigger.DeleteTrigger, trigger.ValidateScript, trigger.SaveScripts);
            var asset = editor.AssetsPanelGo.GetComponent<AssetController>();
            PanelButtons(asset, asset.ModifyAsset, asset.DeleteAsset, asset.ValidateScript, asset.SaveScripts);
            var entity = editor.EntitiesPanelGo.GetComponent<EntityController>();
            PanelButtons(entity, entity.ModifyEntity, entity.DeleteEntity, entity.ValidateScript, entity.SaveScripts);

            var traffic = Resources.CreatePrefab("TrainingManager/TrainingManagerEditorTrafficService").AddComponent<TrainingManagerEditorTrafficService>();
            traffic.LrMaterial = new Material(Shader.Find("Unlit/Color"));
            // The project's layer of the lanes' overlay, which the editor's ray picks of a lane hit.
            LayerMask.SetLayerName(11, NameTemplates.TrafficDrawerLayer);

            var camera = Resources.CreatePrefab("TrainingManager/EditorCamera");
            camera.AddComponent<Camera>();
            camera.AddComponent<SimpleLogicCamera>();
            camera.AddComponent<FlyCamera>();
            camera.AddComponent<OrthoCamera>();
            var fsm = camera.AddComponent<PlayMakerFSM>().Fsm;
            fsm.Name = "EditorCamera";
            fsm.AddState("Idle");
            fsm.AddState("Fly2D", new Fly2DCameraAction { To3DStateEvent = FsmEvent.GetFsmEvent("TO_3D") });
            fsm.AddState("Fly3D", new Fly3DCameraAction { To2DStateEvent = FsmEvent.GetFsmEvent("TO_2D") });
            fsm.AddTransition("Idle", "Start", "Fly2D");
            fsm.AddTransition("Fly2D", "TO_3D", "Fly3D");
            fsm.AddTransition("Fly3D", "TO_2D", "Fly2D");
            camera.AddComponent<FsmInjector>();
        }

        /// <summary>
        /// An item that the editor places: its smart object (whose methods are the tabs of its scripts), its options panel
        /// with the fields that the controller shows and edits, and its world-space canvas. Its body is solid: a right-click
        /// (whose ray passes through triggers) on it opens its options.
        /// </summary>
        private static GameObject EditorItem<TSmart, TController>(string name, params string[] fields)
            where TSmart : SmartObject
            where TController : PanelController
        {
            var item = Resources.CreatePrefab("TrainingManager/" + name);
            item.AddComponent<BoxCollider>();
            item.AddComponent<TSmart>();
            var controller = item.AddComponent<TController>();
            Panel(controller, item);
            foreach (var field in fields)
            {
                var child = Child(item, field.TrimStart('_'));
                var type = Field(controller, field).FieldType;
                Set(controller, field, type == typeof(GameObject) ? (object)child : child.AddComponent(type));
            }

            return item;
        }

        /// <summary>
        /// The options panel that the editor hangs on an item it places from the menu (AddOptionsPanel): its smart object
        /// (whose methods are the tabs of the item's scripts) and its fields, on a canvas under the panel's object, so that
        /// the panel's parents reach the item.
        /// </summary>
        private static GameObject OptionsPanel<TSmart, TController>(string name, params string[] fields)
            where TSmart : SmartObject
            where TController : PanelController
        {
            var options = Resources.CreatePrefab("TrainingManager/" + name);
            options.AddComponent<TSmart>();
            var controller = options.AddComponent<TController>();
            var canvas = Child(options, "Canvas");
            canvas.AddComponent<Canvas>();
            Panel(controller, canvas);
            foreach (var field in fields)
            {
                var child = Child(canvas.transform.Find("Panel").gameObject, field.TrimStart('_'));
                Set(controller, field, child.AddComponent(Field(controller, field).FieldType));
            }

            return options;
        }

        /// <summary>
        /// The assets that the editor's menu offers, by list (the scenery's signals: a cone), each a prefab of the Training
        /// Manager's registry (its GUID is what the exercise keeps, for the run to make it from), tagged as an editor's
        /// asset (a right-click on it opens its options), with the smart object of its scripts.
        /// </summary>
        private static AssetsList BuildAssets()
        {
            var cone = Resources.CreatePrefab("TrainingManager/Assets/Cone");
            cone.tag = NameTemplates.EditorAssetTag;
            cone.AddComponent<MeshRenderer>();
            cone.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.7f, 0.4f);
            cone.AddComponent<SmartAsset>();
            cone.AddComponent<RegistrableIdentity>().GUID = "5d1c7a4e-tm-asset-cone";
            RegistryService.GetRegistry().Add(cone, RegistryType.TrainingManager);

            var item = ScriptableObject.CreateInstance<ScriptableUI>();
            item.name = item.Name = "Cone";
            item.Prefab = cone;
            var signals = ScriptableObject.CreateInstance<AssetsList>();
            signals.Description = "Signals";
            signals.list = new List<ScriptableUI> { item };
            var assets = ScriptableObject.CreateInstance<AssetsList>();
            assets.Sublists = new List<AssetsList> { signals };
            return assets;
        }

        /// <summary>
        /// The entities that the editor's menu offers: a parked car of the traffic, a prefab of the Training Manager's
        /// registry (tagged as an editor's asset) whose graphics descriptor dresses it where it is placed (its minimap icon,
        /// dust and dipped light), with the smart object of its scripts.
        /// </summary>
        private static AssetsList BuildEntities()
        {
            var car = Resources.CreatePrefab("TrainingManager/Entities/Car");
            car.tag = NameTemplates.EditorAssetTag;
            car.AddComponent<BoxCollider>().size = new Vector3(1.8f, 1.5f, 4.5f);
            car.AddComponent<SmartAsset>();
            car.AddComponent<RegistrableIdentity>().GUID = "9b3e61f2-tm-entity-car";
            RegistryService.GetRegistry().Add(car, RegistryType.TrainingManager);
            var graphics = car.AddComponent<SMKTrafficVehicleGraphicsDescriptor>();
            graphics.ChasisRenderer = Part(car, "Chassis").AddComponent<MeshRenderer>();
            graphics.VehicleAnimator = car.AddComponent<Animator>();
            graphics.MinimapIconPivot = Part(car, "MinimapIconPivot").transform;
            graphics.MinimapIcon = new GameObject("CarMinimapIcon");
            graphics.DustParticleSystemPivot = Part(car, "DustPivot").transform;
            graphics.DustParticleSystem = new GameObject("CarDust").AddComponent<ParticleSystem>();
            graphics.DipLightPivot = Part(car, "DipLightPivot").transform;
            graphics.DipLight = new GameObject("CarDipLight").AddComponent<Light>();

            var item = ScriptableObject.CreateInstance<ScriptableUI>();
            item.name = item.Name = "Car";
            item.Prefab = car;
            var entities = ScriptableObject.CreateInstance<AssetsList>();
            entities.list = new List<ScriptableUI> { item };
            return entities;
        }

        /// <summary>The entities menu of the editor's scene: an entity's button places it at the next click on the map.</summary>
        private static EntitiesPanelController BuildEntitiesMenu(AssetsList entitiesList)
        {
            var entities = Resources.CreatePrefab("TrainingManager/EntitiesMenu").AddComponent<EntitiesPanelController>();
            entities.gameObject.AddComponent<RectTransform>();
            Panel(entities, entities.gameObject);
            entities.listToUse = entitiesList;
            var button = Resources.CreatePrefab("TrainingManager/EntityButton");
            button.AddComponent<RectTransform>();
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            Child(button, "Label").AddComponent<TextMeshProUGUI>();
            entities.buttonPrefab = button;
            return entities;
        }

        /// <summary>
        /// The assets menu of the editor's scene: a button for each list, which opens its items' buttons; an item's button
        /// places the asset at the next click on the map.
        /// </summary>
        private static AssetsPanelController BuildAssetsMenu(AssetsList assetsList)
        {
            var assets = Resources.CreatePrefab("TrainingManager/AssetsMenu").AddComponent<AssetsPanelController>();
            assets.gameObject.AddComponent<RectTransform>();
            Panel(assets, assets.gameObject);
            assets.assetsList = assetsList;
            assets.panelToModify = (RectTransform)assets.GetPanelTransform();
            assets.ItemsParent = assets.GetPanelTransform();

            var button = Resources.CreatePrefab("TrainingManager/AssetButton");
            button.AddComponent<RectTransform>();
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            Child(button, "Label").AddComponent<TextMeshProUGUI>();
            var items = Child(button, "Items").AddComponent<AssetsPanelController>();
            Panel(items, items.gameObject);
            items.panelToModify = (RectTransform)items.GetPanelTransform();
            items.ItemsParent = items.GetPanelTransform();
            assets.buttonPrefab = button;
            return assets;
        }

        /// <summary>A panel of the editor: its options panel (hidden), its canvas, its script tabs, their buttons' template and their template.</summary>
        private static void Panel(PanelController controller, GameObject owner)
        {
            var panel = Child(owner, "Panel");
            panel.SetActive(false);
            Set(controller, "panel", panel);
            Set(controller, "canvas", owner.GetComponent<Canvas>() ?? owner.AddComponent<Canvas>());
            var tabs = Child(panel, "Tabs").AddComponent<Tabs>();
            Set(controller, "_tabs", tabs);
            // The tabs' buttons (a click selects a tab), copies of the template under their container.
            tabs.Container = Child(tabs.gameObject, "Buttons").transform;
            tabs.DefaultTabButton = Child(tabs.Container.gameObject, "TabButton").AddComponent<Button>();
            Child(tabs.DefaultTabButton.gameObject, "Label").AddComponent<Text>();
            var tab = Resources.CreatePrefab("TrainingManager/ScriptTab");
            tab.AddComponent<RectTransform>();
            tab.AddComponent<InputField>();
            Set(controller, "tabTemplate", tab);
        }

        /// <summary>The buttons on a panel, each named after the method that it calls.</summary>
        private static void PanelButtons(PanelController controller, params UnityEngine.Events.UnityAction[] calls)
        {
            foreach (var call in calls)
            {
                CallingButton(controller.GetPanelTransform().gameObject, call.Method.Name, call);
            }
        }

        /// <summary>A button under the parent that calls the methods given, its persistent calls (a prefab's copy calls its own objects').</summary>
        private static Button CallingButton(GameObject parent, string name, params UnityEngine.Events.UnityAction[] calls)
        {
            var button = Child(parent, name).AddComponent<Button>();
            foreach (var call in calls)
            {
                UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, call);
            }

            return button;
        }

        /// <summary>
        /// The editor's scene: the input that turns clicks on the map into the editor's clicks, the menu of items and of
        /// the exercise's scripts (its OnStart and OnFinish tabs, checked and saved by their buttons) and locutions, each
        /// opened by its button, the dialog of a script's check, the panel whose buttons add a spawn point or a trigger where
        /// the map was right-clicked, and the zoom slider (the 2D camera's height over the map). Its objects get their
        /// dependencies as a scene's do.
        /// </summary>
        private static void AddEditorScene(DiContainer container, AssetsPanelController assets, EntitiesPanelController entities)
        {
            var scene = new GameObject("TrainingManagerEditor");
            scene.SetActive(false);
            scene.AddComponent<TMInputToEntitiesManager>();

            var dialog = Child(scene, "RuntimeDialog").AddComponent<TMRuntimeDialog>();
            dialog.DialogPanel = Child(dialog.gameObject, "Panel");
            dialog.MessagesText = Child(dialog.DialogPanel, "Messages").AddComponent<Text>();
            CallingButton(dialog.DialogPanel, "Close", dialog.Close);
            dialog.DialogPanel.SetActive(false);

            var menu = Child(scene, "RuntimeMenu").AddComponent<TMRuntimeMenu>();
            menu.RuntimeScripts = Child(menu.gameObject, "RuntimeScripts").AddComponent<RuntimeController>();
            Panel(menu.RuntimeScripts, menu.RuntimeScripts.gameObject);
            PanelButtons(menu.RuntimeScripts, menu.RuntimeScripts.ValidateScript, menu.RuntimeScripts.SaveScripts);
            menu.Panels.Add(menu.RuntimeScripts);
            var assetsMenu = ((GameObject)Object.Instantiate(assets.gameObject, menu.transform)).GetComponent<AssetsPanelController>();
            menu.Panels.Add(assetsMenu);
            menu.Panels.Add(((GameObject)Object.Instantiate(entities.gameObject, menu.transform)).GetComponent<EntitiesPanelController>());
            // The menu's buttons open and close its panels.
            foreach (var panel in menu.Panels)
            {
                CallingButton(menu.gameObject, "Open" + panel.name.Replace("(Clone)", string.Empty), panel.TogglePanel);
            }

            // The locutions panel, with its button, is made as the editor's scene loads with the exercise launched into it (it
            // lists that exercise's locutions as it gets its dependencies): at each load of the exercise's orchestrator, once
            // the start has made it.
            var locutions = LocutionsPanel();
            GameObject loaded = null;
            container.Resolve<GlobalOrchestratorFromList>().OnInitializationComplete += () => container.Resolve<IOrchestrator>().OnLoadComplete += () =>
            {
                Object.Destroy(loaded);
                menu.Panels.RemoveAll(panel => panel is LocutionsController);
                loaded = container.InstantiatePrefab(locutions, menu.transform);
                menu.Panels.Add(loaded.GetComponent<LocutionsController>());
            };

            // Each button closes the panel as it adds its item.
            var addItem = Child(scene, "AddItem").AddComponent<AddItemController>();
            Panel(addItem, addItem.gameObject);
            CallingButton(addItem.GetPanelTransform().gameObject, "SpawnPoint", addItem.CreateSpawnPoint, addItem.TogglePanel);
            CallingButton(addItem.GetPanelTransform().gameObject, "Trigger", addItem.CreateTrigger, addItem.TogglePanel);

            var zoom = Child(scene, "Zoom").AddComponent<Slider>();
            zoom.minValue = 5f;
            zoom.maxValue = 150f;
            // The height that the editor's scene service puts the camera at, over the spawn point.
            zoom.value = 40f;
            zoom.gameObject.AddComponent<CameraZoomSlider>();
            // The camera's 2D and 3D buttons: their persistent calls fire the mode's signal, which the camera's FSM follows.
            Child(scene, "Camera2D").AddComponent<Button>().onClick.AddListener(container.Resolve<TrainingManager.Signals.Camera2DModeSignal>().Fire);
            Child(scene, "Camera3D").AddComponent<Button>().onClick.AddListener(container.Resolve<TrainingManager.Signals.Camera3DModeSignal>().Fire);

            container.InjectGameObject(scene);
            scene.SetActive(true);
        }

        /// <summary>
        /// The locutions panel of the editor's menu, with the button that opens and closes it: a row for each of the
        /// exercise's locutions (its alias, its text and its delete button), and the button that opens the dialog of a new
        /// one: its alias and text, its store button (the locution stored, the rows made again, the dialog closed) and its
        /// close button.
        /// </summary>
        private static GameObject LocutionsPanel()
        {
            var building = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                var locutions = Resources.CreatePrefab("TrainingManager/Locutions").AddComponent<LocutionsController>();
                Panel(locutions, locutions.gameObject);
                CallingButton(locutions.gameObject, "OpenLocutions", locutions.TogglePanel);
                var panel = locutions.GetPanelTransform().gameObject;
                locutions.LocutionsContainer = Child(panel, "Rows").transform;
                PanelButtons(locutions, locutions.OpenLocutionsDialog);
                locutions.LocutionsDialogInstance = Child(panel, "Dialog");
                var dialog = locutions.LocutionsDialogInstance.AddComponent<LocutionsDialogController>();
                dialog.LocutionAlias = Child(dialog.gameObject, "Alias").AddComponent<InputField>();
                dialog.LocutionText = Child(dialog.gameObject, "Text").AddComponent<InputField>();
                CallingButton(dialog.gameObject, "Store", dialog.StoreLocution, locutions.RefreshLocutions, locutions.CloseLocutionsDialog);
                CallingButton(dialog.gameObject, "Close", locutions.CloseLocutionsDialog);
                locutions.LocutionsDialogInstance.SetActive(false);

                locutions.LocutionPrefab = Resources.CreatePrefab("TrainingManager/LocutionRow");
                locutions.LocutionPrefab.AddComponent<RectTransform>();
                Child(locutions.LocutionPrefab, "Alias").AddComponent<TextMeshProUGUI>();
                Child(locutions.LocutionPrefab, "Text").AddComponent<TextMeshProUGUI>();
                Child(locutions.LocutionPrefab, "Delete").AddComponent<Button>();
                return locutions.gameObject;
            }
            finally
            {
                Engine.BuildingAsset = building;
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

            var dialogs = menu.GetComponent<TMDialogManager>();
            // The open button's persistent calls: the wizard's groups are refreshed (their toggles off), so that those of the
            // exercise's values switch on as it loads and choose them again; then it opens an exercise (.tm) chosen in the file dialog.
            var open = menu.transform.Find("Open").GetComponent<Button>();
            foreach (var group in groups)
            {
                open.onClick.AddListener(group.Refresh);
            }

            open.onClick.AddListener(() => dialogs.OpenFileList(0));

            // The new button's: the wizard's groups refreshed as the open button's are (a value still on from the exercise before
            // would raise no change, and the new exercise would be saved without it), a new exercise, the wizard shown. The save,
            // launch and delete buttons' (the launch button is interactable once the exercise is saved, ExerciseSavedListener).
            var configMenu = menu.GetComponent<TMConfigMenu>();
            var create = menu.transform.Find("New").GetComponent<Button>();
            foreach (var group in groups)
            {
                create.onClick.AddListener(group.Refresh);
            }

            create.onClick.AddListener(configMenu.CreateExerciseTemplate);
            create.onClick.AddListener(dialogs.WizardPagesController.Activate);
            menu.transform.Find("Save").GetComponent<Button>().onClick.AddListener(configMenu.SaveExerciseTemplate);
            menu.transform.Find("Launch").GetComponent<Button>().onClick.AddListener(configMenu.LaunchNewExercise);
            menu.transform.Find("Delete").GetComponent<Button>().onClick.AddListener(configMenu.DeleteExerciseTemplate);
            // The launch loads the simulator's scene, which begins the exercise (LoadLaunchedScene).
            launching = container;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= LoadLaunchedScene;
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += LoadLaunchedScene;

            // Then the open and new buttons': each page of the wizard (the evaluation's modes, the time, the title) and the goals refreshed,
            // so that they show the exercise now edited, a new one's (none) or the one opened (whose modes the evaluation page
            // takes only so), and not the exercise before, whose values would be saved with it.
            var evaluation = menu.GetComponentInChildren<StaticExerciseObjetiveController>(true);
            var goals = menu.GetComponentInChildren<TMGoalsComponentController>(true);
            foreach (var button in new[] { open, create })
            {
                button.onClick.AddListener(evaluation.Refresh);
                button.onClick.AddListener(dialogs.GlobalExerciseParams.Timer.Refresh);
                button.onClick.AddListener(dialogs.GlobalExerciseParams.Refresh);
                button.onClick.AddListener(goals.Refresh);
            }

            // The toggle item's persistent call, which Unity keeps on each copy of it: a toggle switched on chooses its value.
            foreach (var exerciseToggle in menu.GetComponentsInChildren<ExerciseToggle>(true))
            {
                exerciseToggle.GetComponent<Toggle>().onValueChanged.AddListener(exerciseToggle.HandleToggleEvent);
            }

            // A value chosen shows its picture (the group's event's persistent call).
            foreach (var group in groups)
            {
                group.OnSelectedEvent.AddListener(group.GetComponentInChildren<ExerciseParamImageListener>(true).HandleOnSelectExerciseParameter);
            }

            // The description page's: the title's and the description's buttons open the locution dialog for that text, whose
            // accept stores it (its alias and text) and closes it; the image's and the video's choose the exercise's starting
            // image and video in the file dialog; the time field's end of edit takes the time typed.
            var page = dialogs.GlobalExerciseParams;
            var title = page.transform.Find("EditTitle").GetComponent<Button>();
            title.onClick.AddListener(() => dialogs.IsTitle(true));
            title.onClick.AddListener(dialogs.OpenLocutionDialog);
            var description = page.transform.Find("EditDescription").GetComponent<Button>();
            description.onClick.AddListener(() => dialogs.IsTitle(false));
            description.onClick.AddListener(() => dialogs.IsDescription(true));
            description.onClick.AddListener(dialogs.OpenLocutionDialog);
            var image = page.transform.Find("Image").GetComponent<Button>();
            image.onClick.AddListener(() => dialogs.IsAvatar(true));
            image.onClick.AddListener(() => dialogs.OpenFileList(1));
            var video = page.transform.Find("Video").GetComponent<Button>();
            video.onClick.AddListener(() => dialogs.IsVideotutorial(true));
            video.onClick.AddListener(() => dialogs.OpenFileList(2));
            var accept = dialogs.LocutionsDialogInstance.transform.Find("Accept").GetComponent<Button>();
            accept.onClick.AddListener(dialogs.StoreLocution);
            accept.onClick.AddListener(dialogs.CloseLocutionsDialog);
            dialogs.LocutionsDialogInstance.transform.Find("Cancel").GetComponent<Button>().onClick.AddListener(dialogs.CloseLocutionsDialog);
            page.Timer.GetComponent<TMP_InputField>().onEndEdit.AddListener(_ => page.Timer.Validate());

            // The goals page's: its add button opens the goal dialog, where a goal picked from the list is accepted, or a new one
            // (its text, alias and count) stored, into the goals table; the goal of a row clicked in the table is the one that
            // the rows' repetitions and delete change (the row's persistent calls, which each row copied from it keeps).
            goals.transform.Find("Add").GetComponent<Button>().onClick.AddListener(goals.ShowGoalsPopup);
            var goalsDialog = dialogs.GoalsDialogInstance.transform;
            goalsDialog.Find("Accept").GetComponent<Button>().onClick.AddListener(goals.AcceptGoal);
            goalsDialog.Find("Cancel").GetComponent<Button>().onClick.AddListener(goals.CancelGoal);
            var store = goalsDialog.Find("NewGoal").GetComponent<Button>();
            store.onClick.AddListener(dialogs.StoreGoal);
            store.onClick.AddListener(dialogs.CloseGoalsDialog);
            goals.GoalsDialog.ListViewGoals.OnSelect.AddListener(goals.HandleOnSelectGoalFromDialog);
            goals.GoalsDialog.ListViewGoals.OnDeselect.AddListener(goals.HandleOnDeSelectGoalFromDialog);
            goals.TableTmExerciseGoals.OnSelect.AddListener(goals.HandleOnSelectGoal);
            goals.TableTmExerciseGoals.OnDeselect.AddListener(goals.HandleOnDeSelectGoal);
            var row = goals.TableTmExerciseGoals.DefaultItem;
            UnityEditor.Events.UnityEventTools.AddPersistentListener(row.GoalRepetitions.onEndEdit, goals.SetRepetitions);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(row.DeleteButton.onClick, goals.HandleDeleteGoal);
        }

        /// <summary>The editor's start, whose launch loads the simulator's scene.</summary>
        private static DiContainer launching;

        /// <summary>
        /// The scene that the editor's launch loads (build index 1), the simulator's, holds its ProductConfigurator as the boot
        /// scene does: the services being up, it starts the simulator FSM at once ("StartSimulator"), which at the main menu
        /// begins the exercise that the launch left in the context.
        /// </summary>
        private static void LoadLaunchedScene(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            if (scene.name == "1")
            {
                launching.Inject(new GameObject("ProductConfigurator").AddComponent<TellaDor.ProductConfigurator>());
            }
        }

        private static GameObject BuildMenu()
        {
            var menu = Resources.CreatePrefab("TrainingManager/TMConfigMenu");
            menu.AddComponent<RectTransform>();
            menu.AddComponent<TMConfigMenu>();
            var dialogs = menu.AddComponent<TMDialogManager>();
            Child(menu, "Open").AddComponent<Button>();
            Child(menu, "New").AddComponent<Button>();
            Child(menu, "Save").AddComponent<Button>();
            Child(menu, "Delete").AddComponent<Button>();
            var launch = Child(menu, "Launch");
            launch.AddComponent<Button>();
            launch.AddComponent<ExerciseSavedListener>();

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
            // The buttons that edit the title and the description (in the locution dialog) and choose the starting image and video.
            foreach (var name in new[] { "EditTitle", "EditDescription", "Image", "Video" })
            {
                Child(description.gameObject, name).AddComponent<Button>();
            }

            var goals = Page(wizard, "Goals").AddComponent<TMGoalsComponentController>();
            goals.TableTmExerciseGoals = Child(goals.gameObject, "Table").AddComponent<TableExerciseGoals>();
            goals.TableTmExerciseGoals.DefaultItem = GoalRow(goals.TableTmExerciseGoals.gameObject);
            Child(goals.gameObject, "Add").AddComponent<Button>();
            dialogs.WizardPagesController = wizard;

            // The goal and locution dialogs, closed until their buttons open them. The goal dialog's list offers the goals that
            // the scene gives it (their alias and text); its new goal's button stores the goal typed in its fields.
            dialogs.GoalsDialogInstance = Child(menu, "GoalsDialog");
            goals.GoalsDialog = dialogs.GoalsDialogInstance.AddComponent<GoalsDialog>();
            goals.GoalsDialog.ListViewGoals = Child(dialogs.GoalsDialogInstance, "Goals").AddComponent<ListViewGoals>();
            var goalItem = Child(goals.GoalsDialog.ListViewGoals.gameObject, "Goal").AddComponent<ListViewGoalComponent>();
            goalItem.GoalDescription = goalItem.gameObject.AddComponent<Text>();
            goals.GoalsDialog.ListViewGoals.DefaultItem = goalItem;
            Set(goals.GoalsDialog.ListViewGoals, "customItems", new List<TMGoal>
            {
                new TMGoal { Alias = "TM_CONES", Text = "Rodear los conos" },
                new TMGoal { Alias = "TM_STOP", Text = "Detenerse en el stop" },
                new TMGoal { Alias = "TM_PARKING", Text = "Aparcar en la zona marcada" },
            });
            dialogs.GoalText = Child(dialogs.GoalsDialogInstance, "Text").AddComponent<TMP_InputField>();
            dialogs.GoalAlias = Child(dialogs.GoalsDialogInstance, "Alias").AddComponent<TMP_InputField>();
            dialogs.GoalCount = Child(dialogs.GoalsDialogInstance, "Count").AddComponent<TMP_InputField>();
            foreach (var name in new[] { "Accept", "Cancel", "NewGoal" })
            {
                Child(dialogs.GoalsDialogInstance, name).AddComponent<Button>();
            }

            dialogs.GoalsDialogInstance.SetActive(false);

            dialogs.LocutionsDialogInstance = Child(menu, "LocutionsDialog");
            dialogs.LocutionText = Child(dialogs.LocutionsDialogInstance, "Text").AddComponent<TMP_InputField>();
            dialogs.LocutionAlias = Child(dialogs.LocutionsDialogInstance, "Alias").AddComponent<TMP_InputField>();
            Child(dialogs.LocutionsDialogInstance, "Accept").AddComponent<Button>();
            Child(dialogs.LocutionsDialogInstance, "Cancel").AddComponent<Button>();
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
        /// exercise allows, in the group that keeps one of them on; and the picture of the value chosen.
        /// </summary>
        private static void AddToggleGroup(GameObject page, string parameter, Toggle item)
        {
            var group = Child(page, parameter).AddComponent<ToggleGroupController>();
            group.ParamToPopulate = parameter;
            group.ToggleGroup = group.gameObject.AddComponent<ToggleGroup>();
            group.ChildPanel = Child(group.gameObject, "Values");
            group.ToggleItem = item;
            Child(group.gameObject, "Image").AddComponent<Image>().gameObject.AddComponent<ExerciseParamImageListener>();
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
    }
}
