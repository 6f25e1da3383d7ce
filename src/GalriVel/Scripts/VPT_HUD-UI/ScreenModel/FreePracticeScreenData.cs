using UnityEngine;

namespace TellaDor
{
    /// <summary>
    /// What the main menu and the teaching-plan screens show after the login: whether free practice is
    /// allowed, the courses of the student's teaching plan, and the exercise configuration to start with.
    /// </summary>
    public class FreePracticeScreenData : ScriptableObject
    {
        public IExerciseConfiguration ExerciseConfiguration;

        public Exercises Exercises;

        public FreeExercise FreeExercise;
    }
}
