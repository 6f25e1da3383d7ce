using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Configuration {
	/// <summary>
	/// One group of exercise results (infractions, praxis errors, goals, statistics): value is its total, Values its lines.
	/// </summary>
	[Serializable]
	public class ResultsParam : BaseParam {
		public enum ResultParamKeys {
			RESULTS_INFRACTIONS,
			RESULTS_PRAXIS_ERROR,
			RESULTS_STATISTICS,
			OBJECTIVES
		}

		[SerializeField]
		private string _title;
		[SerializeField]
		private string _description;
		[SerializeField]
		private string _icon;
		[SerializeField]
		private string _atlas;
		[SerializeField]
		private string _color;
		[SerializeField]
		private List<ResultsParamValue> _values = new List<ResultsParamValue>();

		public ResultsParam() {
		}

		public ResultsParam(string key, string value) : base(key, value) {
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

		[XmlAttribute("icon")]
		public string Icon {
			get { return _icon; }
			set { _icon = value; }
		}

		[XmlAttribute("atlas")]
		public string Atlas {
			get { return _atlas; }
			set { _atlas = value; }
		}

		/// <summary>
		/// Html colour of the group in the results screen ("#RRGGBB").
		/// </summary>
		[XmlAttribute("color")]
		public string Color {
			get { return _color; }
			set { _color = value; }
		}

		public ResultsParamValue[] Values {
			get { return _values.ToArray(); }
			set { _values = value == null ? new List<ResultsParamValue>() : new List<ResultsParamValue>(value); }
		}

		/// <summary>
		/// The line whose ID is id, or null.
		/// </summary>
		public ResultsParamValue GetValue(string id) {
			return _values.FirstOrDefault(v => v.ID == id);
		}

		/// <summary>
		/// Adds a line, found by its id (GetValue).
		/// </summary>
		public void AddValue(string id, string title, string description, string value, string showValueAs, string icon, string atlas, string category) {
			_values.Add(new ResultsParamValue(title, description, value, showValueAs, icon, atlas, string.Empty, category) { ID = id });
		}

		public void ClearValues() {
			_values.Clear();
		}

		internal ResultsParam Clone() {
			ResultsParam clone = new ResultsParam(key, value);
			clone.Title = Title;
			clone.Description = Description;
			clone.Icon = Icon;
			clone.Atlas = Atlas;
			clone.Color = Color;
			clone._values = _values.Select(v => v.Clone()).ToList();
			return clone;
		}
	}
}
