/*
 * Defines the key/value records used across the configuration. BaseParam stores a key and a value,
 * both serialized as XML attributes. Param adds a list of allowed values, written as repeated
 * value elements, and falls back to the first of them when no value is set. ExerciseParam adds
 * display data and a list of ExerciseParamValue entries, with copying, adding, removing and
 * case-insensitive lookup.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace TellaDor.Configuration
{
    public class BaseParam
    {
        #region Properties
        [SerializeField]
        protected String _key;
        [SerializeField]
        protected String _value;
        #endregion

        public BaseParam()
        {
        }

        /// <summary>
        /// Assigns through the virtual properties, so a subclass's override of key or value runs
        /// during construction.
        /// </summary>
        public BaseParam(string key, string value)
        {
            this.key = key;
            this.value = value;
        }

        [XmlAttribute]
        public virtual String key
        {
            get { return _key; }
            set { _key = value; }
        }

        [XmlAttribute]
        public virtual String value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    [System.Serializable()]
    public class Param : BaseParam
    {
        #region Properties
        [SerializeField]
        protected String[] _values;
        #endregion

        public Param()
        {

        }

        public Param(string key, string value): base (key, value)
        {
        }

        /// <summary>
        /// Leaves the value unset, so value reads as values[0].
        /// </summary>
        public Param(string key, string[] values)
        {
            this.key = key;
            this.values = values;
        }

        public Param(string key, string value, string[] values) : base (key, value)
        {
            this.values = values;
        }

        [XmlAttribute]
        public override String value
        {
            // A non-empty explicit value wins; otherwise the first allowed value, otherwise null.
            // Param("k", "", {"a","b"}) reads "a", and Param("k", "b", {"a","b"}) reads "b". The
            // XML serializer also uses this getter, so the first param is written with value="a".
            get { return !string.IsNullOrEmpty(_value) ? _value : (values != null && values.Length > 0 ? values[0] : null); }
            set { _value = value; }
        }

        /// <summary>
        /// Serialized as one value element per entry rather than as an attribute, so a list of any
        /// length fits.
        /// </summary>
        [XmlElement("value")]
        public String[] values
        {
            get { return _values; }
            set { _values = value; }
        }
    }

    public class ExerciseParam : BaseParam
    {
        #region Properties
        [SerializeField]
        private string _category;
        [SerializeField]
        private string _title;
        [SerializeField]
        private string _description;
        [SerializeField]
        private string _atlas;
        [SerializeField]
        private string _alias;
        [SerializeField]
        private string[] _BABehaviours;
        /// <summary>
        /// Initialized at declaration so every constructor, including the parameterless one, starts
        /// with an empty list.
        /// </summary>
        [SerializeField]
        private List<ExerciseParamValue> _values = new List<ExerciseParamValue>();
        #endregion

        #region Constructors
        public ExerciseParam()
        {

        }

        public ExerciseParam(string key, string value) : base(key, value)
        {
        }

        /// <summary>
        /// Chains through the two-argument constructor to BaseParam, and the five-argument one
        /// chains through this, so each layer sets only its extra fields.
        /// </summary>
        public ExerciseParam(string key, string value, string title, string description) : this(key, value)
        {
            Title = title;
            Description = description;
        }

        public ExerciseParam(string key, string value, string title, string description, string atlas) : this(key, value, title, description)
        {
            this.Atlas = atlas;
        }
        #endregion

        /// <summary>
        /// Excluded from XML, so it is not saved and reads false after loading.
        /// </summary>
        [XmlIgnore()]
        public bool Fold { get; set; }

        #region Serialized properties

        [XmlAttribute("category")]
        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        [XmlAttribute("title")]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        [XmlAttribute("description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [XmlAttribute("atlas")]
        public string Atlas
        {
            get { return _atlas; }
            set { _atlas = value; }
        }

        [XmlAttribute("alias")]
        public string Alias
        {
            get { return _alias; }
            set { _alias = value; }
        }

        [XmlArrayItem("behaviour")]
        public string[] BABehaviours
        {
            get { return _BABehaviours; }
            set { _BABehaviours = value; }
        }

        public ExerciseParamValue[] Values
        {
            // Returns a new array, and the setter copies the given array into a new list, so
            // neither side shares the stored list. Assigning null makes the List constructor throw
            // ArgumentNullException.
            get { return _values.ToArray(); }
            set { _values = new List<ExerciseParamValue>(value); }
        }

        #endregion

        public ExerciseParamValue[] ClonedValues
        {
            get
            {
                // Builds new ExerciseParamValue objects, copying only the properties named here. A
                // property not listed keeps whatever the constructor sets, so a new property must
                // be added here to be cloned.
                ExerciseParamValue[] cloneValues = new ExerciseParamValue[_values.Count];
                int i = 0;
                foreach (ExerciseParamValue epv in _values)
                {
                    cloneValues[i] = new ExerciseParamValue(epv.ID, epv.Title, epv.Description, epv.Value, epv.ShowValueAs, epv.Icon, epv.Atlas)
                    {
                        MiniIcon = epv.MiniIcon,
                        HeadBackground = epv.HeadBackground,
                        HasIntensity = epv.HasIntensity,
                        HasTraffic = epv.HasTraffic,
                        HasLateralAdherence = epv.HasLateralAdherence,
                        HasTrainRail = epv.HasTrainRail,
                        AdditionalInfo = epv.AdditionalInfo
                    };
                    i++;
                }

                return cloneValues;
            }
        }

        #region Methods
        public void AddValue(ExerciseParamValue exerciseParamValue)
        {
            _values.Add(exerciseParamValue);
        }

        public void AddValue(string title, string description, string value,string showValueAs, string icon, string atlas)
        { 
            // This overload builds a value without an ID, unlike ClonedValues, which passes
            // epv.ID.
            _values.Add(new ExerciseParamValue(title, description, value, showValueAs, icon, atlas));
        }

        public void RemoveValue(ExerciseParamValue exerciseParamValue)
        {
            // List.Remove drops only the first entry equal to the argument and does nothing if
            // there is none.
            _values.Remove(exerciseParamValue);
        }

        public ExerciseParamValue GetValue(string value)
        {
            ExerciseParamValue ret = null;
            bool found = false;
            // Compares lowercased text, so "Rain" matches a stored "rain". The first match ends
            // the loop, and no match returns null.
            for (int i = 0; i < _values.Count && !found; i++)
            {
                var t = _values[i];
                if (t.Value.ToLower() == value.ToLower())
                {
                    ret = t;
                    found = true;
                }
            }
            return ret;
        }
        #endregion
    }
}
