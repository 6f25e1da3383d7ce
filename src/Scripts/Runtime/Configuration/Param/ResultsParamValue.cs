using System;
using System.Xml.Serialization;
using UnityEngine;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Configuration {
	/// <summary>
	/// One line of an exercise result (an infraction, a praxis error, a goal, a statistic): Category is the key of the
	/// ResultsParam it belongs to.
	/// </summary>
	[Serializable]
	public class ResultsParamValue : ExerciseParamValue {
		[SerializeField]
		private string _category;

		public ResultsParamValue() {
		}

		public ResultsParamValue(string title, string description, string value, string showValueAs, string icon, string atlas, string miniIcon, string category)
			: base(title, description, value, showValueAs, icon, atlas) {
			MiniIcon = miniIcon;
			_category = category;
		}

		[XmlAttribute("category")]
		public string Category {
			get { return _category; }
			set { _category = value; }
		}

		internal ResultsParamValue Clone() {
			ResultsParamValue clone = new ResultsParamValue(Title, Description, Value, ShowValueAs, Icon, Atlas, MiniIcon, Category);
			clone.ID = ID;
			clone.HeadBackground = HeadBackground;
			clone.HasIntensity = HasIntensity;
			clone.HasTraffic = HasTraffic;
			clone.HasLateralAdherence = HasLateralAdherence;
			clone.HasTrainRail = HasTrainRail;
			clone.AdditionalInfo = AdditionalInfo;
			return clone;
		}

		/// <summary>
		/// A copy whose title, description and shown value are the texts that the localization gives for their keys.
		/// </summary>
		public ResultsParamValue CloneLocalized(TellaDor.Services.ILocalizationService localization) {
			ResultsParamValue clone = Clone();
			clone.Title = localization.Get(Title);
			clone.Description = localization.Get(Description);
			clone.ShowValueAs = localization.Get(ShowValueAs);
			return clone;
		}
	}
}
