using TellaDor.Configuration;

namespace TellaDor.HUD
{
	/// <summary>
	/// A row of the results screen (HWID.HWID_ResultsParameterHSelectionButton, made by HCOM_Results): a group of the
	/// results (ResultsParam: its title and its total; selecting it tells the screen which group it is, clicking it opens
	/// the group's lines, both on the event hub) or a line of a group (ResultsParamValue: its title and its value).
	/// </summary>
	public class HWID_ResultsParameterHSelectionButton : HSelectionButton
	{
		private ResultsParam resultsParam;

		public override void ApplyData(object data)
		{
			DataObject = data;
			resultsParam = data as ResultsParam;
			ResultsParamValue resultsValue = data as ResultsParamValue;

			if (resultsParam != null)
			{
				ButtonTitle.text = _localization.Get(resultsParam.Title);
				SelectionValueLabel.text = resultsParam.value;
			}
			else if (resultsValue != null)
			{
				ButtonTitle.text = _localization.Get(resultsValue.Title);
				SelectionValueLabel.text = resultsValue.Value;
			}
		}

		public override void RefreshData(object data)
		{
			ApplyData(data);
		}

		public override void ProcessOnSelect()
		{
			if (resultsParam != null)
			{
				eventHUB.Publish(resultsParam);
			}
		}

		public override void ProcessOnClick()
		{
			if (resultsParam != null && resultsParam.Values != null && resultsParam.Values.Length > 0)
			{
				eventHUB.Publish(resultsParam);
				eventHUB.Publish(resultsParam.Values);
			}
		}
	}
}
