/*
 * Sets up the exercise's spawn points in two passes over the same configured list, registering
 * every point before any object is created. The first pass registers each TMSpawnPoint with the
 * spawn-point service. The second pass creates a spawn-point prefab instance for each entry and
 * names and places it from the configuration. It then attaches that entry's compiled scripts and
 * hands the object to TmService. FinalizeInScene does nothing.
 */
using MojoSharp.SmartObjects;
using TellaDor;
using TellaDor.Services;
using System.Collections.Generic;
using TrainingManager;
using UnityEngine;
using Zenject;

public class SpawnpointTMStep : BaseTrainingManagerStep
{
    [Inject]    private ISpawnPointService spawnPoints;
    [Inject]    private IGameObjectCreationService goCreationService;

    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        RegisterSpawnPoints(exerciseConfiguration);
        CreateSpawnPoints(exerciseConfiguration);
    }

    public override void FinalizeInScene()
    {        
    }
   
    private void RegisterSpawnPoints(IExerciseConfiguration exerciseConfiguration)
    {
        List<TMSpawnPoint> spawnPointsConfiguration = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.SpawnPoints;

        foreach (TMSpawnPoint spawnPoint in spawnPointsConfiguration)
        {
            spawnPoints.RegisterTrainingManagerSpawnPoint(spawnPoint);
        }
    }

    private void CreateSpawnPoints(IExerciseConfiguration exerciseConfiguration)
    {        
        TrainingManagerExercise trainingManagerExercise = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise;
        List<TMSpawnPoint> spawnPointsConfiguration = trainingManagerExercise.SpawnPoints;

        foreach (TMSpawnPoint spawnPointConfiguration in spawnPointsConfiguration)
        {
            // The prefab comes from the shared TmService prefab set; the SmartObject lookup below
            // relies on this prefab carrying that component.
            GameObject spawnPoint = goCreationService.Create(TmService.Prefabs.SpawnPointPrefab);
            spawnPoint.name = spawnPointConfiguration.Name;
            spawnPoint.transform.position = spawnPointConfiguration.Position;
            spawnPoint.transform.eulerAngles = spawnPointConfiguration.Angle;
            SmartObject spawnSmartObject = spawnPoint.GetComponent<SmartObject>();
            foreach (TMScript script in spawnPointConfiguration.Scripts)
            {
                // Each script is compiled through the base step's GetCompiledCode and attached
                // under its MethodName.
                spawnSmartObject.AddMethod(script.MethodName, GetCompiledCode(script));
            }
            // Looks the component up again; this is the same SmartObject the scripts were just
            // added to.
            TmService.AddSmartObject(spawnPoint.GetComponent<SmartObject>());
        }
    }
}
