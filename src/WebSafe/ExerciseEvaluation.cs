/*
 * XML-serializable settings describing how an exercise result is shown and judged.
 * ExerciseResultConfiguration, a ScriptableObject, gathers a result-panel flag, score range,
 * replay file path, telemetry monitors and frequency, star count, an evaluation criteria id, an
 * exit cause, required event ids and the possible outcomes. Those outcomes are ExerciseEvaluation
 * subclasses carrying a float mark, written as Passed, Failed or NotEvaluated elements so
 * XmlSerializer can recreate the right subclass. Each class pairs private fields with public
 * properties, plus a parameterless constructor for deserialization and, for most, one taking the
 * values.
 */
namespace TellaDor
{
    using System.Xml.Serialization;
    using TellaDor.PlayMaker.Actions;
    using UnityEngine;

    //EXERCISE EVALUATION ---------------------
    public abstract class ExerciseEvaluation
    {
        /// <summary>
        /// Backing field for mark; it stays 0 unless a mark is passed in or deserialized.
        /// </summary>
        protected float m_mark;

        public ExerciseEvaluation()
        {
        }

        public ExerciseEvaluation(float mark)
        {
            this.m_mark = mark;
        }

        /// <summary>
        /// Written as a mark attribute on the outcome element, e.g. &lt;Passed mark="75" /&gt;.
        /// </summary>
        [XmlAttribute()]
        public float mark
        {
            get
            {
                return this.m_mark;
            }

            set
            {
                this.m_mark = value;
            }
        }
    }

    /// <summary>
    /// Has no constructor taking a mark, so a NotEvaluated outcome built in code has mark 0 until
    /// the property is set.
    /// </summary>
    public class NotEvaluated: ExerciseEvaluation
    {
        public NotEvaluated()
        {
        }
    }

    /// <summary>
    /// Passed and Failed differ only by type; the element name chosen in the outcome array records
    /// which one applies.
    /// </summary>
    public class Passed : ExerciseEvaluation
    {
        public Passed()
        {
        }

        public Passed(float mark)
            : base(mark)
        {
        }
    }

    public class Failed: ExerciseEvaluation
    {
        public Failed()
        {
        }

        public Failed(float mark)
            : base(mark)
        {
        }
    }
}
namespace TellaDor
{
    using System;
    using System.Xml.Serialization;
    using TellaDor.PlayMaker.Actions;
    using UnityEngine;

    /// <summary>
    /// Holds only the id of an evaluation criteria, written as an attribute.
    /// </summary>
    public class ExerciseEvaluationCriteriaConfig
    {
        private string m_evaluationCriteriaid;

        public ExerciseEvaluationCriteriaConfig()
        {
        }

        public ExerciseEvaluationCriteriaConfig(string evaluationCriteriaId)
        {
            this.m_evaluationCriteriaid = evaluationCriteriaId;
        }

        /// <summary>
        /// The property's casing differs from the field, so the attribute is written as
        /// evaluationCriteriaId.
        /// </summary>
        [XmlAttribute()]
        public string evaluationCriteriaId
        {
            get
            {
                return this.m_evaluationCriteriaid;
            }

            set
            {
                this.m_evaluationCriteriaid = value;
            }
        }
    }

    /// <summary>
    /// Holds a replay file path as a replayfilepath attribute; nothing here checks that the file
    /// exists.
    /// </summary>
    public class ExerciseReplayConfiguration
    {
        private string m_replayfilepath;

        public ExerciseReplayConfiguration()
        {
        }

        public ExerciseReplayConfiguration(string replayfilepath)
        {
            this.m_replayfilepath = replayfilepath;
        }

        [XmlAttribute()]
        public string replayfilepath
        {
            get
            {
                return this.m_replayfilepath;
            }

            set
            {
                this.m_replayfilepath = value;
            }
        }
    }

    //EXERCISE RESULT CONFIGURATION ----------
    public class ExerciseResultConfiguration : ScriptableObject
    {
        //SORT THESE VERY ATENTION TO XML SEQUENCIE ****BE CAREFULL****
        //1-Show Result Panel
        private bool m_showresultpanel;

        //2-Score
        private ExerciseScoreConfiguration m_score;

        //3-Replay
        private ExerciseReplayConfiguration m_replay;

        //4-Telemetry
        private ExerciseTelemetryConfiguration m_telemetry;

        //5-SuperMario
        private ExerciseSuperMarioConfiguration m_supermario;

        //7-EvaluationCriteria
        private ExerciseEvaluationCriteriaConfig m_evaluationcriteria;

        //8-ExecutionExitCause
        private TellaDor.PlayMaker.Actions.ExecutionExitCause _exitCause;

        //8-EventsId
        private string[] m_eventsid;

        //6-ExerciseEvaluationPosibilities
        private ExerciseEvaluation[] m_exerciseevaluationposibilities;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor; the property setters then
        /// fill the fields one element at a time.
        /// </summary>
        public ExerciseResultConfiguration()
        {
        }

        //PASS PARAMETERS
        public ExerciseResultConfiguration(bool showresultpanel, ExerciseScoreConfiguration score, ExerciseReplayConfiguration replay, ExerciseTelemetryConfiguration telemetry, ExerciseEvaluation[] exerciseevaluationposibilities, ExerciseSuperMarioConfiguration supermario, ExerciseEvaluationCriteriaConfig evaluationcriteria, string[] eventsid)
        {
            // The exit cause is not a parameter, so it keeps its default value until
            // ExerciseExitCause is set; the arrays are stored by reference, not copied.
            this.m_showresultpanel = showresultpanel;
            this.m_score = score;
            this.m_replay = replay;
            this.m_telemetry = telemetry;
            this.m_exerciseevaluationposibilities = exerciseevaluationposibilities;
            this.m_supermario = supermario;
            this.m_evaluationcriteria = evaluationcriteria;
            this.m_eventsid = eventsid;
        }

        /// <summary>
        /// Serialized as a true or false attribute on the root element; the remaining settings are
        /// child elements.
        /// </summary>
        [XmlAttribute()]
        public bool showresultpanel
        {
            get
            {
                return this.m_showresultpanel;
            }

            set
            {
                this.m_showresultpanel = value;
            }
        }

        /// <summary>
        /// Score range and score-panel flag nest as a score element whose values are attributes.
        /// </summary>
        [XmlElement()]
        public ExerciseScoreConfiguration score
        {
            get
            {
                return this.m_score;
            }

            set
            {
                this.m_score = value;
            }
        }

        /// <summary>
        /// A null replay setting is left out of the written XML.
        /// </summary>
        [XmlElement()]
        public ExerciseReplayConfiguration replay
        {
            get
            {
                return this.m_replay;
            }

            set
            {
                this.m_replay = value;
            }
        }

        [XmlElement()]
        public ExerciseTelemetryConfiguration telemetry
        {
            get
            {
                return this.m_telemetry;
            }

            set
            {
                this.m_telemetry = value;
            }
        }

        [XmlElement()]
        public ExerciseSuperMarioConfiguration supermario
        {
            get
            {
                return this.m_supermario;
            }

            set
            {
                this.m_supermario = value;
            }
        }

        [XmlElement()]
        public ExerciseEvaluationCriteriaConfig evaluationcriteria
        {
            get
            {
                return this.m_evaluationcriteria;
            }

            set
            {
                this.m_evaluationcriteria = value;
            }
        }

        /// <summary>
        /// The exit cause type comes from the PlayMaker actions namespace; it is written as an
        /// element named ExerciseExitCause, the only property here not named in lowercase.
        /// </summary>
        [XmlElement()]
        public TellaDor.PlayMaker.Actions.ExecutionExitCause ExerciseExitCause
        {
            get
            {
                return this._exitCause;
            }

            set
            {
                this._exitCause = value;
            }
        }



        //MUST HAVE TAGS - THAT ARE THE BASIC POSIBILITIES FOR THE EVALUATION
        [XmlElement()]
        public string[] eventsid
        {
            // Because the array has XmlElement, not XmlArray, each id is written as its own
            // eventsid element with no wrapper, e.g. two ids give two sibling eventsid elements.
            get
            {
                return this.m_eventsid;
            }

            set
            {
                this.m_eventsid = value;
            }
        }



        /// <summary>
        /// Each XmlArrayItem maps a runtime type to an element name, so a Failed item is written as
        /// &lt;Failed&gt; and read back as Failed. A subclass not listed here makes serialization
        /// throw. The array itself uses the default wrapper name exerciseevaluationposibilities.
        /// </summary>
        [
        XmlArrayItem(Type = typeof(ExerciseEvaluation), ElementName = "ExerciseEvaluation"),
        XmlArrayItem(Type = typeof(Passed), ElementName = "Passed"),
        XmlArrayItem(Type = typeof(Failed), ElementName = "Failed"),
        XmlArrayItem(Type = typeof(NotEvaluated), ElementName = "NotEvaluated")
        ]

        public ExerciseEvaluation[] exerciseevaluationposibilities
        {
            get
            {
                return this.m_exerciseevaluationposibilities;
            }

            set
            {
                this.m_exerciseevaluationposibilities = value;
            }
        }
    }

    //MORE ORGANIZED
    public class ExerciseScoreConfiguration
    {
        /// <summary>
        /// Serialized as minpoints, maxpoints and showscorepanel attributes on the score element,
        /// e.g. &lt;score minpoints="0" maxpoints="100" showscorepanel="true" /&gt;.
        /// </summary>
        private int m_minpoints;
        private int m_maxpoints;
        private bool m_showscorepanel;

        public ExerciseScoreConfiguration()
        {
        }

        public ExerciseScoreConfiguration(int minpoints, int maxpoints, bool showscorepanel)
        {
            this.m_minpoints = minpoints;
            this.m_maxpoints = maxpoints;
            this.m_showscorepanel = showscorepanel;
        }

        [XmlAttribute()]
        public int minpoints
        {
            get
            {
                return this.m_minpoints;
            }

            set
            {
                this.m_minpoints = value;
            }
        }

        [XmlAttribute()]
        public int maxpoints
        {
            get
            {
                return this.m_maxpoints;
            }

            set
            {
                this.m_maxpoints = value;
            }
        }

        [XmlAttribute()]
        public bool showscorepanel
        {
            get
            {
                return this.m_showscorepanel;
            }

            set
            {
                this.m_showscorepanel = value;
            }
        }
    }

    public class ExerciseSuperMarioConfiguration
    {
        private int m_starsnumber;
        private bool m_showsupermario;

        public ExerciseSuperMarioConfiguration()
        {
        }

        /// <summary>
        /// The second parameter shares the field's name, so this. is what makes the assignment
        /// reach the field instead of the parameter itself.
        /// </summary>
        public ExerciseSuperMarioConfiguration(int starsnumber, bool m_showsupermario)
        {
            this.m_starsnumber = starsnumber;
            this.m_showsupermario = m_showsupermario;
        }

        /// <summary>
        /// Star count and visibility flag both serialize as attributes of the supermario element.
        /// </summary>
        [XmlAttribute()]
        public int starsnumber
        {
            get
            {
                return this.m_starsnumber;
            }

            set
            {
                this.m_starsnumber = value;
            }
        }

        [XmlAttribute()]
        public bool showsupermario
        {
            get
            {
                return this.m_showsupermario;
            }

            set
            {
                this.m_showsupermario = value;
            }
        }
    }


    public class ExerciseTelemetryConfiguration
    {
        private string[] m_monitorids;
        private float m_frequency;

        public ExerciseTelemetryConfiguration()
        {
        }

        /// <summary>
        /// Same name shadowing as in the star settings: the m_frequency parameter reaches the field
        /// only through this.
        /// </summary>
        public ExerciseTelemetryConfiguration(string[] monitorids, float m_frequency)
        {
            this.m_monitorids = monitorids;
            this.m_frequency = m_frequency;
        }

        /// <summary>
        /// XmlElement on the array writes one monitorids element per id, while frequency is an
        /// attribute, e.g. frequency="0.5" on the telemetry element.
        /// </summary>
        [XmlElement()]
        public string[] monitorids
        {
            get
            {
                return this.m_monitorids;
            }

            set
            {
                this.m_monitorids = value;
            }
        }

        [XmlAttribute()]
        public float frequency
        {
            get
            {
                return this.m_frequency;
            }

            set
            {
                this.m_frequency = value;
            }
        }
    }
}
