namespace TellaDor
{
    /// <summary>
    /// The exercise that is going to be run: the template it comes from.
    /// </summary>
    public interface IExerciseConfiguration
    {
        IExerciseTemplate ExerciseTemplate { get; set; }
        global::TrainingManager.TrainingManagerExercise TrainingManagerExercise { get; }
    }
}
