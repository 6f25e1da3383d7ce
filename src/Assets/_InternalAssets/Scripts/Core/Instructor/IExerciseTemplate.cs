namespace TellaDor
{
    using TellaDor.Configuration;

    /// <summary>
    /// An exercise as the product defines it (data/ExercisesTemplates/&lt;id&gt;.xml): its texts and the parameters
    /// (SCENARIO, VEHICLE_TYPE, WEATHER_TYPE...) with the values it allows.
    /// </summary>
    public interface IExerciseTemplate
    {
        string Id { get; }

        string Title { get; }

        string Description { get; }

        string Scenery { get; }

        Param[] Parameters { get; }

        global::TrainingManager.TrainingManagerExercise TrainingManagerExercise { get; }
    }
}
