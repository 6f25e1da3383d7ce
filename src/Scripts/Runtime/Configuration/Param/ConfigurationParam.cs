using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Configuration {
	/// <summary>
	/// One entry of the configuration menu (data/ConfigurationParameters.xml): either a parameter with the values it
	/// can take, or a button whose ButtonAction runs Path with Argument.
	/// </summary>
	[Serializable]
	public class ConfigurationParam : BaseParam {
		[SerializeField]
		private string _title;
		[SerializeField]
		private string _description;
		[SerializeField]
		private string _buttonAction;
		[SerializeField]
		private string _path;
		[SerializeField]
		private string _argument;
		[SerializeField]
		private List<ConfigurationParamValue> _values = new List<ConfigurationParamValue>();

		public ConfigurationParam() {
		}

		public ConfigurationParam(string key, string value, string title, string description) : base(key, value) {
			_title = title;
			_description = description;
		}

		[XmlAttribute("title")]
		public string Title {
			get { return _title; }
			set { _title = value; }
		}

		[XmlAttribute("description")]
		public string Description {
			get { return _description; }
			set { _description = value; }
		}

		[XmlAttribute("buttonAction")]
		public string ButtonAction {
			get { return _buttonAction; }
			set { _buttonAction = value; }
		}

		[XmlAttribute("path")]
		public string Path {
			get { return _path; }
			set { _path = value; }
		}

		[XmlAttribute("argument")]
		public string Argument {
			get { return _argument; }
			set { _argument = value; }
		}

		public ConfigurationParamValue[] Values {
			get { return _values.ToArray(); }
			set { _values = value == null ? new List<ConfigurationParamValue>() : new List<ConfigurationParamValue>(value); }
		}

		[XmlIgnore]
		public ConfigurationParamValue[] ClonedValues {
			get {
				ConfigurationParamValue[] cloneValues = new ConfigurationParamValue[_values.Count];
				for(int i = 0; i < _values.Count; i++) {
					cloneValues[i] = new ConfigurationParamValue(_values[i].Value, _values[i].ShowValueAs);
				}
				return cloneValues;
			}
		}
	}
}
