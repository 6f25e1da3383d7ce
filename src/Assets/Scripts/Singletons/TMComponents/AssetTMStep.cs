/*
 * Spawns the exercise's assets, then its entities, into the scene from prefabs looked up by GUID
 * in the TrainingManager registry. Each object gets its stored name, position and Euler angles,
 * and each listed script is attached to its SmartObject component as a named method holding that
 * script's compiled bytecode. Each object is then handed to the training manager scene service
 * through TmService, which comes from BaseTrainingManagerStep along with GetCompiledCode. Entities
 * differ from assets only in passing through CreatorTemplates.Instantiate in Simulation mode right
 * after creation, before they are named and placed.
 */
using MojoSharp.SmartObjects;
using TellaDor.Services;
using TellaDor.Services.Registry;
using TrainingManager;
using UnityEngine;
using Zenject;

public class AssetTMStep : BaseTrainingManagerStep
{
    #region Injections
    [Inject] IGameObjectCreationService goCreationService;
    [Inject] IRegistryService registryService;
    #endregion

    #region base overrides
    public override void InitializeInScene(TellaDor.IExerciseConfiguration exerciseConfiguration)
    {
        CreateAssets(exerciseConfiguration);
    }
    public override void FinalizeInScene() { }
    #endregion

    #region Private Methods
    void CreateAssets(TellaDor.IExerciseConfiguration exerciseConfiguration)
    {
        foreach (TMAsset tmAsset in exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Assets)
        {
            // The asset's GUID selects the prefab in the registry, and the creation service makes
            // the scene instance from it.
            GameObject prefabToCreate = goCreationService.Create(registryService.GetGameObjectByGUID(tmAsset.Guid, RegistryType.TrainingManager));
            prefabToCreate.name = tmAsset.Name;
            prefabToCreate.transform.position = tmAsset.Position;
            prefabToCreate.transform.eulerAngles = tmAsset.Angle;

            SmartObject smo = prefabToCreate.GetComponent<SmartObject>();

            foreach (TMScript item in tmAsset.Scripts)
            {
                // Each script file is read and compiled anew here, once per script on each object,
                // and stored under its method name.
                smo.AddMethod(item.MethodName, GetCompiledCode(item));
            }
            TmService.AddSmartObject(smo);
        }
        foreach (TMEntity tmEntity in exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Entities)
        {
            GameObject prefabToCreate = goCreationService.Create(registryService.GetGameObjectByGUID(tmEntity.Guid, RegistryType.TrainingManager));
            CreatorTemplates.Instantiate(prefabToCreate, TellaDor.SimulatorModes.Mode.Simulation);
            prefabToCreate.name = tmEntity.Name;
            prefabToCreate.transform.position = tmEntity.Position;
            prefabToCreate.transform.eulerAngles = tmEntity.Angle;

            SmartObject smo = prefabToCreate.GetComponent<SmartObject>();
            foreach (TMScript item in tmEntity.Scripts)
            {
                smo.AddMethod(item.MethodName, GetCompiledCode(item));
            }
            TmService.AddSmartObject(smo);
        }  
    }
    #endregion
}
