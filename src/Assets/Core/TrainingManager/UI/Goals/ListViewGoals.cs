/*
 * A goal row in a UIWidgets list view that shows a TMGoal's Text in a single Text field. SetData
 * with a null item empties the field instead of keeping the old text.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TrainingManager.UI
{
	/// <summary>
	/// Goal
	/// </summary>
	public class ListViewGoalComponent : ListViewItem, IViewData<TMGoal>
	{
		[ SerializeField ] public Text GoalDescription;
		
		/// <summary>
		/// GoalDescription is the only graphic returned, so foreground styling from the list
		/// applies to it alone.
		/// </summary>
		public override Graphic[] GraphicsForeground
		{
			get
			{
				return new Graphic[] { GoalDescription };
			}
		}

		private void ClearItem()
		{
			GoalDescription.text = string.Empty;
		}

		/// <summary>
		/// Set data.
		/// </summary>
		/// <param name="item">Item.</param>
		public void SetData(TMGoal item)
		{
			if (item == null)
			{
				ClearItem();
				return;
			}
			GoalDescription.text = item.Text;
		}
	}
}
