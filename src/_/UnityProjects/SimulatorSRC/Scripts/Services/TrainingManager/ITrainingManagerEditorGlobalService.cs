using System;
using TrainingManager;

namespace TellaDor.Services
{
    /// <summary>
    /// The Training Manager exercise editor: the exercise template being created or edited, its parameters,
    /// evaluation mode and the data sources (infractions, goals) of the editor's lists.
    /// </summary>
    public interface ITrainingManagerEditorGlobalService : IGlobalService, IDisposable
    {
        /// <summary>
        /// Raised when a .tm exercise template has been loaded for editing.
        /// </summary>
        event Action OnLoadExerciseTemplateSuccess;

        ExerciseTemplate Exercise { get; }

        DataSources DataSources { get; }

        /// <summary>
        /// Sets (adds or overwrites) the value of a parameter of the exercise.
        /// </summary>
        void AddExerciseParam(string paramName, string value);

        /// <summary>
        /// Value of a parameter configured for the exercise, empty when not configured.
        /// </summary>
        string GetExerciseParam(string paramName);

        /// <summary>
        /// Values that the product's exercise template allows for a parameter.
        /// </summary>
        string[] GetParamValues(string key);

        void SetTrainingManagerEvaluationMode(bool objetives, bool points, bool evaluation);
    }
}
