/*
 * Creates one trigger object per configured TMTrigger from TmService's trigger prefab. Each object
 * stays inactive while its name, pose, box collider size, compiled scripts and halo are applied.
 * It is then registered with TmService and activated. FinalizeInScene does nothing.
 */
using MojoSharp.SmartObjects;
using TellaDor;
using TellaDor.Services;
using TrainingManager;
using UnityEngine;
using Zenject;

public class TriggerTMStep : BaseTrainingManagerStep
{
    [Inject]    private IGameObjectCreationService goCreationService;

    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {        
        CreateTriggers(exerciseConfiguration);
    }

    public override void FinalizeInScene()
    {  
    }

    private void CreateTriggers(IExerciseConfiguration exerciseConfiguration)
    {
        TrainingManagerExercise trainingManagerExercise = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise;

        foreach (TMTrigger triggerConfiguration in trainingManagerExercise.Triggers)
        {
            GameObject newTrigger = goCreationService.Create(TmService.Prefabs.TriggerPrefab);
            newTrigger.name = triggerConfiguration.Name;
            // Deactivating first keeps the collider and other components from running at the
            // prefab's default pose and size while the trigger is only partly configured.
            newTrigger.SetActive(false);
            newTrigger.transform.position = triggerConfiguration.Position;
            newTrigger.transform.eulerAngles = triggerConfiguration.Angle;
            // The collider size and the halo below both take the same configured Size, so the
            // visible halo matches the trigger volume.
            newTrigger.GetComponent<BoxCollider>().size = triggerConfiguration.Size;
            SmartObject triggerSmartObject = newTrigger.GetComponent<SmartObject>();
            foreach (TMScript script in triggerConfiguration.Scripts)
            {
                triggerSmartObject.AddMethod(script.MethodName, GetCompiledCode(script));
            }
            (triggerSmartObject as SmartTrigger).SetHalo(triggerConfiguration.HaloType, triggerConfiguration.Size, triggerConfiguration.Angle);
            // Registration happens while the object is still inactive; activation is the last
            // step.
            TmService.AddSmartObject(triggerSmartObject);

            newTrigger.SetActive(true);
        }
    }
}
