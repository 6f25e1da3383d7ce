/*
 * A simple popup that, after the base display runs, tints its category icon with one colour for
 * biometrics infractions and another for every other category.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class InfractionPopup : SimplePopup
	{
		public Image InfractionCategoryIcon;

		public Color InfractionCategoryColor;
		public Color PraxisCategoryColor;

		public override void Show (IPopupData data, Func<string, bool> callback)
		{
			base.Show (data, callback);

			// Throws InvalidCastException unless the data is an InfractionPopupData.
			InfractionPopupData infractionPopupData = (InfractionPopupData)data;

			InfractionCategoryIcon.color = infractionPopupData.InfractionCategory == TellaDor.Services.Infraction.Category.BIOMETRICS ? InfractionCategoryColor : PraxisCategoryColor;
		}
	}
}
