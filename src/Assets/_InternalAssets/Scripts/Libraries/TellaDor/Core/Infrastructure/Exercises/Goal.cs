/*
 * XML model of one exercise goal; the required count, repetitions and achieved values are all
 * stored as strings without parsing.
 */
namespace TellaDor
{
    using System.Xml.Serialization;

    public class Goal
    {
        [XmlElement("GOAL_NAME")]
        public string Name { get; set; }

        [XmlElement("GOAL_DESCRIPTION")]
        public string Description { get; set; }

        [XmlElement("GOAL_REQUIRED")]
        public string Required { get; set; }

        [XmlElement("GOAL_REPETITIONS")]
        public string Repetitions { get; set; }

        [XmlElement("GOAL_ACHIEVED")]
        public string Achieved { get; set; }

        /// <summary>
        /// Prints every field, in declaration order, for logs.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[Goal: Name={0}, Description={1}, Required={2}, Repetitions={3}, Achieved={4}]", this.Name, this.Description, this.Required, this.Repetitions, this.Achieved);
        }
    }
}
