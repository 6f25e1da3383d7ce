/*
 * XML model of one course: id, name, description and its exercises under EXERCISES/EXERCISE, using
 * the Exercise type nested in Exercises.
 */
namespace TellaDor
{
    using System.Xml.Serialization;
    using static Exercises;

    public class Course
    {
        [XmlElement("COURSE_ID")]
        public string ID { get; set; }

        [XmlElement("COURSE_NAME")]
        public string Name { get; set; }

        [XmlElement("COURSE_DESCRIPTION")]
        public string Description { get; set; }

        [XmlArray("EXERCISES")]
        [XmlArrayItem("EXERCISE")]
        public Exercise[] Exercise { get; set; }

        public override string ToString()
        {
            // The exercise array prints as its type name, not its items.
            return string.Format("[Exercise: ID={0}, Name={1}, Description={2}, Exercise={3}]", this.ID, this.Name, this.Description, this.Exercise);
        }
    }
}
