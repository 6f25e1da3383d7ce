using System.Collections.Generic;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// The exercise a replay file was recorded with: its configuration and the parameters it was launched with.
    /// </summary>
    public class ReplayExercise
    {
        public IExerciseConfiguration exerciseConfiguration;

        public Dictionary<string, string> ExerciseParams = new Dictionary<string, string>();
    }
}
