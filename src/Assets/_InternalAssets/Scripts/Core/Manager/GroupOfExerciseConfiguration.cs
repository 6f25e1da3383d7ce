/*
 * XML model for an exercise listing: an array of courses under COURSES/COURSE plus a state string.
 * It also holds a nested Exercise type that the course model uses for its items. Every value,
 * including grades, is kept as text.
 */
namespace TellaDor
{
    using System.Xml;
    using System.Xml.Serialization;
    using UnityEngine;

    //SERIALIZACAO
    public class Exercises
    {
        [XmlArray("COURSES")]
        [XmlArrayItem("COURSE")]
        public Course[] Course { get; set; }

        [XmlElement("EXERCISE_STATE")]
        public string State { get; set; }

        public bool IsTeachingPlan()
        {
            // A State of "0" marks a teaching plan; a null State throws here, so this needs a
            // deserialized or assigned value first.
            return this.State.Equals("0");
        }

        public override string ToString()
        {
            return string.Format("[Exercises: State={0}, Course={1}]", this.State, this.Course);
        }

        public class Exercise
        {
            [XmlElement("EXERCISE_ID")]
            public string ID { get; set; }

            [XmlElement("EXERCISE_NAME")]
            public string Name { get; set; }

            [XmlElement("EXERCISE_DESCRIPTION")]
            public string Description { get; set; }

            [XmlElement("EXERCISE_TYPE")]
            public string Type { get; set; }

            [XmlElement("EXERCISE_CALIFICATION")]
            public string Calification { get; set; }

            public override string ToString()
            {
                return string.Format("[Exercise: ID={0}, Name={1}, Description={2}, Type={3}, Calification={4}", this.ID, this.Name, this.Description, this.Type, this.Calification);
            }
        }
    }
}
