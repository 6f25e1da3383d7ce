using TellaDor.Configuration;

using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

namespace TrainingManager.UI
{
	/// <summary>
	/// Autocomplete.
	/// </summary>
	public class AutoCompleteInfractions : AutocompleteCustom<ResultsParamValue, ListViewInfractionPraxisComponent, ListViewInfractionsPraxis>
	{
		/// <summary>
		/// Check is string contains specified substring.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <returns>true if sample contains text; otherwise false.</returns>
		public override bool Contains(ResultsParamValue value)
		{
			// Both checks compare against the current InputField text; CaseSensitive chooses an
			// exact or lowercased comparison.
			if (CaseSensitive)
			{
				return value.ShowValueAs.Contains(InputField.text);
			}
			else
			{
				return value.ShowValueAs.ToLower().Contains(InputField.text.ToLower());
			}
		}

		/// <summary>
		/// Check is string is startswith specified substring.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <returns>true if sample is startswith text; otherwise false.</returns>
		public override bool Startswith(ResultsParamValue value)
		{
			if (CaseSensitive)
			{
				// StartsWith(string) compares using the current culture.
				return value.ShowValueAs.StartsWith(InputField.text);
			}
			else
			{
				return value.ShowValueAs.ToLower().StartsWith(InputField.text.ToLower());
			}
		}

		/// <summary>
		/// Get value string.
		/// </summary>
		/// <returns>String value.</returns>
		protected override string GetStringValue(ResultsParamValue value)
		{
			return value.ShowValueAs;
		}
	}
}
