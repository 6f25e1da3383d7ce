/*
 * Attaches the exercise's compiled scripts as named methods on two shared objects held by
 * TmService. UserVehicleScripts go onto the SmartUserVehicle first, then RuntimeScripts go onto
 * the SmartExercise. Both objects must already exist on TmService when InitializeInScene runs.
 * FinalizeInScene does nothing.
 */
using MojoSharp.SmartObjects;
using TellaDor;
using TellaDor.Services;
using System.Collections.Generic;
using TrainingManager;

public class SpecialScriptsTMStep : BaseTrainingManagerStep
{
    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        LoadVehicleScripts(exerciseConfiguration);
        LoadExerciseScripts(exerciseConfiguration);
    }

    public override void FinalizeInScene()
    {
    }

    private void LoadVehicleScripts(IExerciseConfiguration exerciseConfiguration)
    {
        SmartUserVehicle vehicle = TmService.SmartUserVehicle;
        List<TMScript> vehicleScripts = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.UserVehicleScripts;

        foreach (TMScript script in vehicleScripts)
        {
            vehicle.AddMethod(script.MethodName, GetCompiledCode(script));
        }
    }

    private void LoadExerciseScripts(IExerciseConfiguration exerciseConfiguration)
    {
        SmartExercise exercise = TmService.SmartExercise;
        List<TMScript> exerciseScripts = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.RuntimeScripts;

        foreach (TMScript script in exerciseScripts)
        {
            exercise.AddMethod(script.MethodName, GetCompiledCode(script));
        }
    }
}
