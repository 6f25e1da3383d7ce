/*
 * Panel for placing a new spawn point or trigger. On injection it casts the editor services to
 * their concrete types and sets the canvas camera from the editor camera service. Each public
 * handler passes the item type and prefab to the scene service, then calls ClickAndAdd with this
 * panel's world position.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;

public class AddItemController : PanelController
{
    #region PRIVATE METHODS
    private TrainingManagerEditorCameraService _tmCameraService;
    private TrainingManagerEditorSceneService _tmService;
    private TrainingManagerEditorGlobalService _tmGlobalService;

    /// <summary>
    /// Injection for IAWSCameraService and ITrainingManagerEditorService
    /// </summary>
    /// <param name="tmCameraService"></param>
    [Inject]
    private void Construct(ITrainingManagerEditorGlobalService tmGlobalService, ITrainingManagerEditorSceneService tmService, IAWSCameraService tmCameraService)
    {
        // The casts need the concrete editor implementations to be bound; with another binding
        // they give null.
        _tmCameraService = tmCameraService as TrainingManagerEditorCameraService;
        _tmGlobalService = tmGlobalService as TrainingManagerEditorGlobalService;
        _tmService = tmService as TrainingManagerEditorSceneService;

        SetCanvasCamera(_tmCameraService.GetCamera());        
    }

    private void Dispose()
    {
    }
    #endregion

    #region PUBLIC METHODS 
    public void CreateSpawnPoint()
    {
        // The item type and prefab are passed first, and only then is ClickAndAdd called.
        _tmService.CreatePrefabOnClick(TMItemType.SpawnPoint, _tmService.SpawnPointPrefab);
        _tmService.ClickAndAdd(transform.position);
    }

    public void CreateTrigger()
    {
        _tmService.CreatePrefabOnClick(TMItemType.Trigger, _tmService.TriggerPrefab);
        _tmService.ClickAndAdd(transform.position);
    }
    #endregion
}
