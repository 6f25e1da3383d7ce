/*
 * Exercise template that only adds constructors to the shared base configuration, whose title and
 * description configurations fall back to.
 */
namespace TellaDor
{
    using System;

    [Serializable]
    public class ExerciseTemplate : BaseExerciseConfiguration, IExerciseTemplate
    {
        public ExerciseTemplate()
        {
        }

        public ExerciseTemplate(string id, string title, string description)
            : base(id, title, description)
        {
        }
    }
}
