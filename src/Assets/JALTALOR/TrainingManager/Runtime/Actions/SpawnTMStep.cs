/*
 * Spawns the vehicle when the step is initialized in a scene. One spawn request goes to the
 * injected vehicle spawner for each configured spawn point flagged as initial, using its position
 * and Euler angles. No flagged point means no spawn. FinalizeInScene does nothing.
 */
using MojoSharp.SmartObjects;
using TellaDor;
using TellaDor.Services;
using TrainingManager;
using UnityEngine;
using Zenject;

public class SpawnTMStep : BaseTrainingManagerStep
{
    [Inject]    private IVehicleSpawnerService vehicleSpawner;

    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        SpawnVehicle(exerciseConfiguration);
    }

    public override void FinalizeInScene()
    {        
    }

    private void SpawnVehicle(IExerciseConfiguration exerciseConfiguration)
    {        
        TrainingManagerExercise trainingManagerExercise = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise;
        
        foreach (TMSpawnPoint spawnPointConfiguration in trainingManagerExercise.SpawnPoints)
        {
            if(spawnPointConfiguration.InitialSpawnPoint)
            {
                vehicleSpawner.RequestSpawnAt(spawnPointConfiguration.Position, Quaternion.Euler(spawnPointConfiguration.Angle));
            }                       
        }
    }
}
