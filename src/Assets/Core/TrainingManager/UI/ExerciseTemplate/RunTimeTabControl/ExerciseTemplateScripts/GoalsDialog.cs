/*
 * Holds an inspector reference to the ListViewGoals it shows.
 */
using UIWidgets;
using UnityEngine;

namespace TrainingManager.UI
{
	public class GoalsDialog : MonoBehaviour
	{
		public ListViewGoals ListViewGoals;
	}
}
