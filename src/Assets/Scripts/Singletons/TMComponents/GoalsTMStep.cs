/*
 * Declares each goal of the exercise as an objective on the training manager scene service, in
 * list order, when the step is initialized; a null goal list declares none, and finalizing does
 * nothing.
 */
using TrainingManager;

public class GoalsTMStep : BaseTrainingManagerStep
{
    #region base overrides
    public override void InitializeInScene(TellaDor.IExerciseConfiguration exerciseConfiguration)
    {
        LoadGoals(exerciseConfiguration);
    }
    public override void FinalizeInScene() { }
    #endregion

    #region Private Methods
    private void LoadGoals(TellaDor.IExerciseConfiguration exerciseConfiguration)
    {
        if (exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Goals == null) return;
        for (int i = 0; i < exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Goals.Count; ++i)
        {
            TMGoal goal = exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Goals[i];
            this.TmService.DeclareObjective(goal);
        }
    }
    #endregion
}
