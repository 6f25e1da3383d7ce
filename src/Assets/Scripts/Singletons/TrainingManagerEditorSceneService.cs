/*
 * Runs the training manager editor scene. InitializeInScene refuses a second instance and takes
 * the editor versions of the injected traffic, global and camera services. It then puts a 2D
 * camera above the spawn point chosen by the exercise parameters, hooks mouse clicks, rebuilds the
 * saved spawn points, triggers, entities and assets, restores global scripts and reports ready.
 * CreatePrefabOnClick arms a one-shot placement that a later left click on empty ground carries
 * out, recording the new item through the matching items manager of the global service.
 * _prefabToCreate is the shared input of InstantiateTMObject, so each restore method and the click
 * path set it before creating objects.
 */
using System.Collections.Generic;
using TrainingManager;
using UnityEngine;
using Zenject;

using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Registry;
using JALTALOR;

public class TrainingManagerEditorSceneService : MonoService, ITrainingManagerEditorSceneService
{
    #region Injections

    [Inject] private ITrafficService _trafficService;
    [Inject] private ITrainingManagerEditorGlobalService _trainingManagerGlobalService;
    [Inject] private IContextService _context;
    [Inject] private ISpawnPointService _spawnPointService;
    [Inject] private TellaDor.Services.EnvironmentService.IEnvironmentService _environmentService;
    [Inject] private IAWSCameraService _trainingManagerCameraService;
    [Inject] private IRegistryService _registryService;
    [Inject] private IGameObjectCreationService _gameObjectCreationService;
    [Inject] private IGUIService _guiService;
    [Inject] private IOrchestrator _orchestrator;

    [Inject] private TMRuntimeMenu _tmRuntimeMenu;
    [Inject] private TMInputToEntitiesManager _tmInputToEntitiesManager;

    [Inject] private DiContainer container;

    #endregion
    #region Prefabs

    /// <summary>
    /// Spawn point and trigger prefabs come from these fields, while entities and assets take
    /// theirs from the registry or the caller; the two panel templates go under each entity or
    /// asset, at OptionsPanelOffset in the item's local space.
    /// </summary>
    public GameObject SpawnPointPrefab;
    public GameObject TriggerPrefab;
    public GameObject EntitiesPanelGo;
    public GameObject AssetsPanelGo;
    public Vector3 OptionsPanelOffset;

    #endregion

    #region Privates
    [Inject] private AddItemController _addItemController;
    private TrainingManagerEditorTrafficService _tmTrafficService;
    private TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService _tmGlobalService;
    private TrainingManagerEditorCameraService _tmCameraService;

    /// <summary>
    /// Set by CreatePrefabOnClick and cleared after one successful placement in ClickAndAdd, so
    /// each arming places at most one item.
    /// </summary>
    bool _createPrefabOnClick;

    GameObject _prefabToCreate;
    TMItemType _itemTypeToCreate;
    #endregion
    #region MonoService methods
    public override event ServiceReady OnServiceReady;
    public override event ServiceInitializationFailed  OnServiceFailed;

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        // On a second instance the failure is reported with the InstancedTwice code and none of
        // the setup below runs.
        if (this.CheckInstance())
        {
            if (ObjectUtil.IsNotNull(this.OnServiceFailed))
            {
                this.OnServiceFailed(this, ErrorGroups.ServiceInitializationFailed, (int)ServiceInitializationFailedErrors.InstancedTwice, string.Format("Service {0} has been instanced twice", ServiceName));
            }

            return;
        }

        // HideLoadingScreen unsubscribes itself, so the screens are hidden on the first load
        // completion only.
        _orchestrator.OnLoadComplete += HideLoadingScreen;

        // The as casts yield null when an injected service is not the editor type, and the camera
        // calls below need a non-null camera service.
        _tmTrafficService = _trafficService as TrainingManagerEditorTrafficService;
        _tmGlobalService = _trainingManagerGlobalService as TellaDor.Services.TrainingManager.TrainingManagerEditorGlobalService;
        _tmCameraService = _trainingManagerCameraService as TrainingManagerEditorCameraService;

        _tmCameraService.ChangeCameraMode(TmCameraModes.Mode2D);
        Dictionary<string, string> parameters = _context.OriginalExerciseParameteres;
        string spawbPointValue;
        // With no SPAWN_POINT parameter, index 1 is used; a value that is present must parse as an
        // integer or Convert.ToInt32 throws.
        if(!parameters.TryGetValue("SPAWN_POINT",out spawbPointValue))
        {
            spawbPointValue = "1";
        }
        SpawnPointDescriptor spawnPointDescriptor = _spawnPointService.GetSpawnPointByIndex(System.Convert.ToInt32(spawbPointValue));
        // The camera sits 40 units above the spawn point, e.g. a spawn point at (10, 0, 5) gives
        // (10, 40, 5).
        _tmCameraService.UpdateCameraPosition(spawnPointDescriptor.CalculatedSpawnPoint + new Vector3(0, 40f, 0));
        _tmCameraService.Start();

        _tmInputToEntitiesManager.OnClick += OnClick;
        _addItemController.SetCanvasCamera(_tmCameraService.GetCamera());

        // The restores run after the camera and click hook are set and before IsServiceReady is
        // raised, so OnServiceReady listeners see the rebuilt scene.
        RestoreSpawnPoints();
        RestoreTriggers();
        RestoreEntities();
        RestoreAssets();

        _tmRuntimeMenu.RestoreGlobalScripts();

        IsServiceReady = true;

        if (ObjectUtil.IsNotNull(this.OnServiceReady))
        {
            this.OnServiceReady(this);
        }
    }

    private void HideLoadingScreen()
    {
        _orchestrator.OnLoadComplete -= HideLoadingScreen;
        _guiService.HideAllScreens();
    }

    #region RestoreItems
    void RestoreSpawnPoints()
    {
        List<TMSpawnPoint> spawnPointsList = _tmGlobalService.Exercise.TrainingManagerExercise.SpawnPoints;
        // InstantiateTMObject reads _prefabToCreate, so it is set before the loop and reset to
        // null afterwards.
        _prefabToCreate = SpawnPointPrefab;
        for (int i = 0; i < spawnPointsList.Count; i++)
        {
            GameObject go = this.InstantiateTMObject(spawnPointsList[i].Position);
            // Scene names follow "<prefab name>_<id>", using the saved item's id.
            go.name = _prefabToCreate.name + "_" + spawnPointsList[i].Id;
            go.tag = NameTemplates.EditorAssetTag;
            SpawnPointController sp = go.GetComponent<SpawnPointController>();
            // An object without the controller keeps only the position, name and tag given here.
            if (ObjectUtil.IsNotNull(sp))
                sp.Restore(spawnPointsList[i]);
        }
        _prefabToCreate = null;
    }

   void RestoreTriggers()
    {
        List<TMTrigger> triggerList = _tmGlobalService.Exercise.TrainingManagerExercise.Triggers;
        _prefabToCreate = TriggerPrefab;
        for (int i = 0; i < triggerList.Count; i++)
        {
            GameObject go = this.InstantiateTMObject(triggerList[i].Position);
            go.name = _prefabToCreate.name + "_" + triggerList[i].Id;
            go.tag = NameTemplates.EditorAssetTag;
            TriggerController tr = go.GetComponent<TriggerController>();
            if (ObjectUtil.IsNotNull(tr))
                tr.Restore(triggerList[i]);
        }
        _prefabToCreate = null;
    }

    void RestoreEntities()
    {
        List<TMEntity> entityList = _tmGlobalService.Exercise.TrainingManagerExercise.Entities;
        for (int i = 0; i < entityList.Count; i++)
        {
            // Each entity may use a different prefab, so the field is set per item from the
            // registry.
            this._prefabToCreate = this._registryService.GetGameObjectByGUID(entityList[i].Guid, RegistryType.TrainingManager);
            GameObject go = this.InstantiateTMObject(entityList[i].Position);
            // Entities, unlike assets, pass through CreatorTemplates.Instantiate in Simulation
            // mode, as AssetTMStep does.
            CreatorTemplates.Instantiate(go, TellaDor.SimulatorModes.Mode.Simulation);
            go.name = _prefabToCreate.name + "_" + entityList[i].Id;
            go.tag = NameTemplates.EditorAssetTag;
            this.AddOptionsPanel(EntitiesPanelGo, entityList[i].Id, go.transform);
            // The controller is searched in the children too, so it need not sit on the root
            // object.
            EntityController entityController = go.GetComponentInChildren<EntityController>();
            if (ObjectUtil.IsNotNull(entityController))
                entityController.Restore(entityList[i]);
        }
        _prefabToCreate = null;
    }

    void RestoreAssets()
    {
        List<TMAsset> assetsList = _tmGlobalService.Exercise.TrainingManagerExercise.Assets;
        for (int i = 0; i < assetsList.Count; i++)
        {
            this._prefabToCreate = this._registryService.GetGameObjectByGUID(assetsList[i].Guid, RegistryType.TrainingManager);

            GameObject go = this.InstantiateTMObject(assetsList[i].Position);
            go.name = _prefabToCreate.name + "_" + assetsList[i].Id;
            go.tag = NameTemplates.EditorAssetTag;
            this.AddOptionsPanel(AssetsPanelGo, assetsList[i].Id, go.transform);
            AssetController assetController = go.GetComponentInChildren<AssetController>();
            if (ObjectUtil.IsNotNull(assetController))
                assetController.Restore(assetsList[i]);
        }
        _prefabToCreate = null;
    }
    #endregion

    /// <summary>
    /// Only the runtime menu is disposed; objects created in the scene are left in place.
    /// </summary>
    public void FinalizeInScene()
    {
        _tmRuntimeMenu.Dispose();
    }


    private void OnLoad(UnityEngine.Object[] objects)
    {
        this.IsServiceReady = true;
        if(ObjectUtil.IsNotNull(this.OnServiceReady))
        {
            this.OnServiceReady(this);
        }
    }

    public void OnExerciseEndInScene()
    {
        this.IsServiceReady = false;
    }
    #endregion

    #region ITrainingManagerEditorSceneService methods

    /// <summary>
    /// A given prefab wins; otherwise spawn points and triggers use their fixed prefabs, while an
    /// asset or entity with no prefab keeps whatever _prefabToCreate already held. Placement is
    /// armed in every case.
    /// </summary>
    public void CreatePrefabOnClick(TMItemType itemType, GameObject prefab = null)
    {
        if(ObjectUtil.IsNotNull(prefab))
        {
            _prefabToCreate = prefab;
        }
        else if (itemType == TMItemType.SpawnPoint)
        {
            _prefabToCreate = SpawnPointPrefab;
        }
        else if (itemType == TMItemType.Trigger)
        {
            _prefabToCreate = TriggerPrefab;
        }

        _createPrefabOnClick = true;
        _itemTypeToCreate = itemType;
    }

    /// <summary>
    /// A left click goes to ClickAndAdd; a right click on empty ground moves the add-item panel
    /// there and toggles it; a right click on an object, and every other key, does nothing.
    /// </summary>
    public void OnClick(Vector3 ground, GameObject hitObject, int key)
    {
        if (key == (int)KeyboardKeyEventTerminology.TellaDor_Pressed_LeftMouse)
        {
            ClickAndAdd(ground, hitObject);
            return;
        }
        else if (key == (int)KeyboardKeyEventTerminology.TellaDor_Pressed_RightMouse)
        {
            if (hitObject == null)
            {
                _addItemController.gameObject.transform.position = ground;
                _addItemController.TogglePanel();
            }
        }
    }

    /// <summary>
    /// New objects start with identity rotation; the stored angles of restored items are not
    /// applied here.
    /// </summary>
    private GameObject InstantiateTMObject(Vector3 pos)
    {
        GameObject objectToCreate = _gameObjectCreationService.Create(this._prefabToCreate);
        objectToCreate.transform.SetPositionAndRotation(pos, Quaternion.identity);
        
        return objectToCreate;
    }

    /// <summary>
    /// The panel is created through the Zenject container so that its components receive
    /// injections, and its local position is set after parenting so the offset is relative to the
    /// item.
    /// </summary>
    private void AddOptionsPanel(GameObject panelTemplate, int id, Transform parent)
    {
        GameObject assetOption = container.InstantiatePrefab(panelTemplate);
        assetOption.transform.SetParent(parent);
        assetOption.transform.localPosition = this.OptionsPanelOffset;
        assetOption.tag = NameTemplates.EditorAssetTag;
        assetOption.name = panelTemplate.name + "_" + id;
    }
    #endregion

    #region Privates

    public void ClickAndAdd(Vector3 ground, GameObject hitObject = null)
    {
        // Nothing is placed when the click hits an object or no placement is armed; an armed
        // placement then waits for a later click.
        if (ObjectUtil.IsNull(hitObject) && _createPrefabOnClick)
        {
            GameObject go = InstantiateTMObject(ground);
            int id = 0;
            RegistrableIdentity ri = null;
            switch (_itemTypeToCreate)
            {
                case TMItemType.SpawnPoint:
                    // The items manager stores the new item with zero rotation and returns the id
                    // that names the scene object; spawn points and triggers get the editor tag
                    // here, while assets and entities get an options panel instead.
                    id = _tmGlobalService.TMSpawnPointsManager.AddOrModify(_prefabToCreate.name, ground, Quaternion.identity.eulerAngles, Vector3.one, true, true, 0);
                    go.tag = NameTemplates.EditorAssetTag;
                    break;
                case TMItemType.Trigger:
                    // Triggers are stored with a size of 15 on each axis, the other kinds with
                    // one.
                    id = _tmGlobalService.TMTriggersManager.AddOrModify(_prefabToCreate.name, ground, Quaternion.identity.eulerAngles, new Vector3(15, 15, 15), true, true, 0);
                    go.tag = NameTemplates.EditorAssetTag;
                    break;
                case TMItemType.Asset:
                    // The GUID comes from the RegistrableIdentity on the prefab or one of its
                    // children.
                    ri = _prefabToCreate.GetComponentInChildren<RegistrableIdentity>();
                    id = _tmGlobalService.TMAssetsManager.AddOrModify(_prefabToCreate.name, ri.GUID, ground, Quaternion.identity.eulerAngles, Vector3.one, true, true, 0);
                    this.AddOptionsPanel(AssetsPanelGo, id, go.transform);
                    break;
                case TMItemType.Entity:
                    ri = _prefabToCreate.GetComponentInChildren<RegistrableIdentity>();
                    id = _tmGlobalService.TMEntitiesManager.AddOrModify(_prefabToCreate.name, ri.GUID, ground, Quaternion.identity.eulerAngles, Vector3.one, true, true, 0);
                    this.AddOptionsPanel(EntitiesPanelGo, id, go.transform);
                    CreatorTemplates.Instantiate(go, TellaDor.SimulatorModes.Mode.Simulation);
                    break;
            }
            // The scene name uses the id, e.g. prefab "Car" with id 12345 gives "Car_12345", while
            // the stored item name comes from TrainingManagerEditorItemNames.Free and can differ.
            go.name = _prefabToCreate.name + "_" + id;

            _createPrefabOnClick = false;
        }
    }

    #endregion
}
