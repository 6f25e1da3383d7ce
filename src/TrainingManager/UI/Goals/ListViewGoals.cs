using System;
using TellaDor.Configuration;
using UIWidgets;
using UnityEngine;

namespace TrainingManager.UI
{
	/// <summary>
	/// Custom ListView of goals.
	/// </summary>
	public class ListViewGoals : ListViewCustom<ListViewGoalComponent, TMGoal>
	{
		/// <summary>
		/// Is ListViewCustomSample inited.
		/// </summary>
		private bool isListViewCustomSampleInited;
		
		/// <summary>
		/// Init this instance.
		/// </summary>
		public override void Init()
		{
			// Repeated Init calls return at once; the flag is set before base.Init, so a
			// re-entrant call also returns.
			if (isListViewCustomSampleInited)
			{
				return;
			}

			isListViewCustomSampleInited = true;
			base.Init();

			DataSource.Comparison = _itemsComparison;
		}

		/// <summary>
		/// Orders goals by alias with ordinal comparison; a null alias sorts before any other.
		/// </summary>
		private readonly Comparison<TMGoal> _itemsComparison = (x, y) => String.Compare(x.Alias, y.Alias, StringComparison.Ordinal);

	}
}
