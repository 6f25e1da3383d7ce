/*
 * Copies one ResultsParamValue's ID, Title and Description into three Text fields, and blanks all
 * three when the item is null. The item is not kept after it is shown.
 */
using TellaDor.Configuration;
using UIWidgets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TrainingManager.UI
{
	/// <summary>
	/// This class is used for TableInfractions Praxis ListViews spawn in the Results-Awaiters
	/// </summary>
	public class ListViewInfractionPraxisComponent : ListViewItem, IViewData<ResultsParamValue>
	{
		
		[SerializeField]
		public Text InfractionId;
        
		[SerializeField]
		public Text InfractionTitle;
        
		[SerializeField]
		public Text InfractionDescription;

		public override Graphic[] GraphicsForeground
		{
			get
			{
				// Only the ID text is handed to the list for foreground colouring; the title and
				// description keep their own colours.
				return new Graphic[] { InfractionId };
			}
		}

		public void SetData(ResultsParamValue item)
		{
			if (item == null)
			{
				ClearItem();
				return;
			}

			InfractionId.text = item.ID;
			InfractionTitle.text = item.Title;
			InfractionDescription.text = item.Description;      
		}
        
		private void ClearItem()
		{
			InfractionId.text = string.Empty;
			InfractionTitle.text = string.Empty;
			InfractionDescription.text = string.Empty;      
		}
	}
}
