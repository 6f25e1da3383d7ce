/*
 * MonoBehaviour that runs the training manager's side of a scene. InitializeInScene caches the
 * MojoManager, SmartExercise, SmartUserVehicle and prefab components from its own GameObject. It
 * then creates one instance of every BaseTrainingManagerStep subtype found by reflection, injects
 * it through Zenject, initializes all steps and signals ready. FinalizeInScene finalizes the steps
 * and clears the global goal list if a global service is bound. Objectives are declared and read
 * by goal alias through the MojoManager context.
 */
using System;
using System.Collections.Generic;
using Memoria.Assets;
using MojoSharp;
using MojoSharp.Context;
using MojoSharp.SmartObjects;
using MojoSharp.Utils;
using TellaDor.Framework;
using TellaDor.Services.TrainingManager;
using TrainingManager;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
  public class TrainingManagerSceneService : MonoBehaviour, ITrainingManagerSceneService
  {
    #region Inject
    [Inject]
    private DiContainer container;
    /// <summary>
    /// Optional injection leaves this null when no global service is bound, which is why
    /// FinalizeInScene calls Clear with "?.".
    /// </summary>
    [InjectOptional]
    private ITrainingManagerGlobalService tmGlobalService;
    #endregion

    #region Properties

    public string ServiceName => GetType().ToString();
    public bool IsServiceReady { get; private set; }
    public event TellaDor.Services.ServiceReady OnServiceReady;
    public event TellaDor.Services.ServiceInitializationFailed OnServiceFailed;
    #endregion
    public SmartExercise SmartExercise { get; private set; }
    public SmartUserVehicle SmartUserVehicle { get; private set; }
    public TrainingManagerScenePrefabs Prefabs { get; private set; }
    #region Public methods

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
      MojoManager = this.GetComponent<MojoManager>();
      SmartExercise = this.GetComponent<SmartExercise>();
      SmartUserVehicle = this.GetComponent<SmartUserVehicle>();

      Prefabs = GetComponent<TrainingManagerScenePrefabs>();

      // Activator.CreateInstance needs a public parameterless constructor on each step type.
      var tmSteps = MojoSharp.ReflectionUtils.GetSubTypesOfType(typeof(BaseTrainingManagerStep));
      foreach (Type type in tmSteps)
      {
        // Se crea una instancia de cada paso
        BaseTrainingManagerStep obj = Activator.CreateInstance(type) as BaseTrainingManagerStep;

        // Sus dependencias se resuelven por inyeccion.
        container.Inject(obj);

        //Y se añade a la lista de pasos.
        steps.Add(obj);
      }

      // Every step is created and injected before any step is initialized.
      foreach (BaseTrainingManagerStep step in steps)
      {
        step.InitializeInScene(exerciseConfiguration);
      }

      IsServiceReady = true;
      OnServiceReady?.Invoke(this);
    }

    public void FinalizeInScene()
    {
      foreach (BaseTrainingManagerStep step in steps)
      {
        step.FinalizeInScene();
      }
      tmGlobalService?.Clear();
    }

    public void OnExerciseEndInScene()
    {
      // Only tells SmartExercise to finish. The steps are finalized separately, in
      // FinalizeInScene.
      SmartExercise.OnFinish();
    }

    #endregion

    public void AddSmartObject(SmartObject smartGo)
    {
      MojoManager.Context.AddSmartObject(smartGo);
    }

    #region Objectives TMGoals

    public void DeclareObjective(TMGoal goal)
    {
      // The objective is keyed by the goal's Alias with its repetition count, and GetObjective
      // reads it back by the same alias.
      MojoManager.Context.Objectives.Declare(goal.Alias, goal.Repetitions);
    }

    public Objective GetObjective(TMGoal goal)
    {
      return MojoManager.Context.Objectives.GetValue(goal.Alias);
    }

    #endregion

    #region private members
    /// <summary>
    /// Null until InitializeInScene runs, so AddSmartObject and the objective methods need that
    /// call first.
    /// </summary>
    private MojoManager MojoManager;
    private readonly List<BaseTrainingManagerStep> steps = new List<BaseTrainingManagerStep>();
    #endregion
  }
}
