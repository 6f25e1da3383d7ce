using MojoSharp.Context;
using MojoSharp.SmartObjects;
using TrainingManager;

namespace TellaDor.Services
{
    /// <summary>
    /// Builds the scene of a Training Manager exercise (its steps: spawn points, triggers, assets, entities, scripts,
    /// goals) and keeps the exercise's objectives, which the goals HUD and the results read.
    /// </summary>
    public interface ITrainingManagerSceneService : ISceneService
    {
        /// <summary>
        /// Prefabs of the scene's Training Manager objects (spawn point, trigger, halos...).
        /// </summary>
        TrainingManagerScenePrefabs Prefabs { get; }

        /// <summary>
        /// Declares the goal as an objective of the exercise, to be reached Repetitions times.
        /// </summary>
        void DeclareObjective(TMGoal goal);

        /// <summary>
        /// The objective declared for the goal, with its progress.
        /// </summary>
        Objective GetObjective(TMGoal goal);

        /// <summary>
        /// The exercise's own smart object (its OnStart/OnFinish scripts) and the user vehicle's one.
        /// </summary>
        SmartExercise SmartExercise { get; }
        SmartUserVehicle SmartUserVehicle { get; }

        /// <summary>
        /// Registers an object created for the exercise so that scripts can reach it by name.
        /// </summary>
        void AddSmartObject(SmartObject smartObject);
    }
}
