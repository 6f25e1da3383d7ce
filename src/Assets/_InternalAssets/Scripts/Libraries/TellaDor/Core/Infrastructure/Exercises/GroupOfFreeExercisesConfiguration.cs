/*
 * XML model of the free-exercise state; a State of "0" means free exercise, and a null State
 * throws in IsFreeExercise.
 */
namespace TellaDor
{
    using System.Xml;
    using System.Xml.Serialization;
    using UnityEngine;

    public class FreeExercise
    {
        [XmlElement("FREE_EXERCISE_STATE")]
        public string State { get; set; }

        public bool IsFreeExercise()
        {
            return State.Equals("0");
        }

        public override string ToString()
        {
            return string.Format("[FreeExercise: State={0}]", State);
        }
    }
}
