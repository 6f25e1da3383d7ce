using System;
using System.Xml.Serialization;
using UnityEngine;

namespace TellaDor.Configuration
{
    /// <summary>
    /// One value that an exercise parameter can take (a scenery, a vehicle, a weather...) with the texts and
    /// sprites the GUI shows for it. Flags such as HasTraffic are "1" or "0".
    /// </summary>
    [Serializable]
    public class ExerciseParamValue
    {
        #region Properties
        [SerializeField]
        private string _id;
        [SerializeField]
        private string _title;
        [SerializeField]
        private string _description;
        [SerializeField]
        private string _value;
        [SerializeField]
        private string _showValueAs;
        [SerializeField]
        private string _icon;
        [SerializeField]
        private string _atlas;
        [SerializeField]
        private string _miniIcon;
        [SerializeField]
        private string _headBackground;
        [SerializeField]
        private string _hasIntensity = "0";
        [SerializeField]
        private string _hasTraffic = "0";
        [SerializeField]
        private string _hasLateralAdherence = "0";
        [SerializeField]
        private string _hasTrainRail = "0";
        [SerializeField]
        private string _allowsChains = "0";
        [SerializeField]
        private string _reference;
        [SerializeField]
        private Param[] _additionalInfo = new Param[0];
        #endregion

        #region Constructors
        public ExerciseParamValue()
        {
        }

        public ExerciseParamValue(string title, string description, string value, string showValueAs, string icon, string atlas)
        {
            _title = title;
            _description = description;
            _value = value;
            _showValueAs = showValueAs;
            _icon = icon;
            _atlas = atlas;
        }

        public ExerciseParamValue(string id, string title, string description, string value, string showValueAs, string icon, string atlas)
            : this(title, description, value, showValueAs, icon, atlas)
        {
            _id = id;
        }
        #endregion

        #region Serialized properties
        [XmlAttribute("id")]
        public string ID
        {
            get { return _id; }
            set { _id = value; }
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

        [XmlAttribute("value")]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        [XmlAttribute("showValueAs")]
        public string ShowValueAs
        {
            get { return _showValueAs; }
            set { _showValueAs = value; }
        }

        [XmlAttribute("icon")]
        public string Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        [XmlAttribute("atlas")]
        public string Atlas
        {
            get { return _atlas; }
            set { _atlas = value; }
        }

        [XmlAttribute("miniIcon")]
        public string MiniIcon
        {
            get { return _miniIcon; }
            set { _miniIcon = value; }
        }

        [XmlAttribute("headBackground")]
        public string HeadBackground
        {
            get { return _headBackground; }
            set { _headBackground = value; }
        }

        [XmlAttribute("hasIntensity")]
        public string HasIntensity
        {
            get { return _hasIntensity; }
            set { _hasIntensity = value; }
        }

        [XmlAttribute("hasTraffic")]
        public string HasTraffic
        {
            get { return _hasTraffic; }
            set { _hasTraffic = value; }
        }

        [XmlAttribute("hasLateralAdherence")]
        public string HasLateralAdherence
        {
            get { return _hasLateralAdherence; }
            set { _hasLateralAdherence = value; }
        }

        [XmlAttribute("hasTrainRail")]
        public string HasTrainRail
        {
            get { return _hasTrainRail; }
            set { _hasTrainRail = value; }
        }

        /// <summary>
        /// "1" when the vehicle may fit chains under this value (a weather).
        /// </summary>
        [XmlAttribute("allowsChains")]
        public string AllowsChains
        {
            get { return _allowsChains; }
            set { _allowsChains = value; }
        }

        /// <summary>
        /// The value of another parameter that this one belongs to (the scenery of a spawn point).
        /// </summary>
        [XmlAttribute("reference")]
        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        /// <summary>
        /// Extra rows of description (key = localization key of the header, value = localization key of the text).
        /// </summary>
        public Param[] AdditionalInfo
        {
            get { return _additionalInfo; }
            set { _additionalInfo = value ?? new Param[0]; }
        }
        #endregion
    }
}
