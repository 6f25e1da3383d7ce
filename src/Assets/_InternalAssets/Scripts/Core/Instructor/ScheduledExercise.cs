/*
 * XML wrapper holding one exercise configuration under the EXERCISE_CONFIG element; ToString
 * embeds that object's own string form for logging.
 */
namespace TellaDor
{
    using System.Xml.Serialization;

    public class ScheduledExercise
    {
        [XmlElement("EXERCISE_CONFIG")]
        public ExerciseConfig ExerciseConfig { get; set; }

        public override string ToString()
        {
            return string.Format("[ScheduledExercise: ExerciseConfig={0}]",
            this.ExerciseConfig);
        }
    }
}
