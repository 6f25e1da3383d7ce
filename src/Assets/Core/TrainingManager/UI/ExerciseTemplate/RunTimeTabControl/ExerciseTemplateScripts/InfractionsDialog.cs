/*
 * Holds an inspector reference to the infractions list view it shows.
 */
using UIWidgets;
using UnityEngine;

namespace TrainingManager.UI
{
	public class InfractionsDialog : MonoBehaviour
	{
		public ListViewInfractionsPraxis ListViewInfractions;
	}
}
