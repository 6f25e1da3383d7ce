using System;
using System.Xml.Serialization;
using UnityEngine;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Configuration {
	/// <summary>
	/// One value that a configuration parameter of the configuration menu can take.
	/// </summary>
	[Serializable]
	public class ConfigurationParamValue {
		[SerializeField]
		private string _value;
		[SerializeField]
		private string _showValueAs;

		public ConfigurationParamValue() {
		}

		public ConfigurationParamValue(string value, string showValueAs) {
			_value = value;
			_showValueAs = showValueAs;
		}

		[XmlAttribute("value")]
		public string Value {
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// Localization key of the text shown for the value.
		/// </summary>
		[XmlAttribute("showValueAs")]
		public string ShowValueAs {
			get { return _showValueAs; }
			set { _showValueAs = value; }
		}
	}
}
