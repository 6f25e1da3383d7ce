/*
 * ScriptableObject holding the outcome of one exercise run in memory: infraction and event logs,
 * goals with their repetition and required counts, and name-to-value statistics strings. It has no
 * XML attributes and no logic, and each collection stays null until something assigns it.
 */
namespace TellaDor
{
    using System.Collections.Generic;
    using UnityEngine;

    //EXRCISE RESULT -------------------------
    public class ExerciseResult : ScriptableObject, IExerciseResult
    {
        //INFRACTIONS
        private List<HistoryLog> _Infractions;

        public List<HistoryLog> Infractions
        {
            get
            {
                return this._Infractions;
            }

            set
            {
                this._Infractions = value;
            }
        }

        //EVENTS
        private List<EventHistory> _Events;

        public List<EventHistory> Events
        {
            get
            {
                return this._Events;
            }

            set
            {
                this._Events = value;
            }
        }

        //GOALS
        public List<Goal> Goals { get; set; }

        //REPETITIONS
        public int RepetitionsOfGoals { get; set; }

        //REQUIRED GOALS
        public int RequiredGoals { get; set; }

        //STATISTICS
        private Dictionary<string, string> _Statistics;

        /// <summary>
        /// Keys and values are both strings, so numeric statistics must be formatted before storing
        /// and parsed after reading.
        /// </summary>
        public Dictionary<string, string> Statistics
        {
            get
            {
                return this._Statistics;
            }

            set
            {
                this._Statistics = value;
            }
        }
    }
}
