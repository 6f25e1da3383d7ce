namespace TellaDor
{
    using System;
    using System.Xml.Serialization;
    using TellaDor.Configuration;
    using UnityEngine;

    /// <summary>
    /// Data shared by exercise templates and exercise configurations: id, texts, duration and parameters.
    /// </summary>
    [Serializable]
    public abstract class BaseExerciseConfiguration
    {
        [SerializeField]
        protected string _id;

        [SerializeField]
        protected string _title;

        [SerializeField]
        protected string _description;

        [SerializeField]
        protected int _exerciseTime;

        [SerializeField]
        protected string _scenery;

        [SerializeField]
        protected Param[] _parameters = new Param[0];

        protected BaseExerciseConfiguration()
        {
        }

        protected BaseExerciseConfiguration(string id, string title, string description)
        {
            this._id = id;
            this._title = title;
            this._description = description;
            this.TrainingManagerExercise = new global::TrainingManager.TrainingManagerExercise();
        }

        [XmlAttribute("id")]
        public string Id
        {
            get
            {
                return this._id;
            }

            set
            {
                this._id = value;
            }
        }

        [XmlAttribute("title")]
        public virtual string Title
        {
            get
            {
                return this._title;
            }

            set
            {
                this._title = value;
            }
        }

        [XmlAttribute("description")]
        public virtual string Description
        {
            get
            {
                return this._description;
            }

            set
            {
                this._description = value;
            }
        }

        /// <summary>
        /// Duration of the exercise (SESSION_TIME), 0 when it has no limit.
        /// </summary>
        [XmlAttribute("exerciseTime")]
        public int ExerciseTime
        {
            get
            {
                return this._exerciseTime;
            }

            set
            {
                this._exerciseTime = value;
            }
        }

        /// <summary>
        /// The scenery the exercise is played in when its parameters don't choose one (SCENARIO).
        /// </summary>
        [XmlAttribute("scenery")]
        public string Scenery
        {
            get
            {
                return this._scenery;
            }

            set
            {
                this._scenery = value;
            }
        }

        public global::TrainingManager.TrainingManagerExercise TrainingManagerExercise { get; set; }

        /// <summary>
        /// The parameters of the exercise: key, default value and, as &lt;value&gt; children, the values allowed.
        /// </summary>
        [XmlArrayItem("Param")]
        public Param[] Parameters
        {
            get
            {
                return this._parameters;
            }

            set
            {
                this._parameters = value ?? new Param[0];
            }
        }
    }
}
