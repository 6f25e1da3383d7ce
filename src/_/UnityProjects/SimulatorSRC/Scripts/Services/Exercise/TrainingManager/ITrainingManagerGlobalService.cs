using System.Collections.Generic;
using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// Runs Training Manager exercises in the simulator: loads a .tm exercise (its configuration, goals and
    /// locutions) and keeps its goals (objectives) for the HUD and the results.
    /// </summary>
    public interface ITrainingManagerGlobalService : IGlobalService
    {
        /// <summary>
        /// Loads the .tm file: makes its template the current exercise configuration and reads its goals and locutions.
        /// </summary>
        void LoadExercise(string path);

        List<TMGoal> GetObjectives();

        void Clear();
    }
}
