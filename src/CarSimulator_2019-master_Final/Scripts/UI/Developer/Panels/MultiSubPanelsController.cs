/*
 * Builds one button per named sub-panel; a click closes this panel and toggles the chosen
 * sub-panel. A single flag, shared by all buttons, alternates the camera-movement value passed
 * along.
 */
using System.Collections.Generic;
using TrainingManager;
using UIWidgets;

using TMPro;

using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services;

public class MultiSubPanelsController : PanelController
{

	/// <summary>
	/// Shared by every button and flipped after each click. The first click passes false, the next
	/// true, and so on, whichever button was pressed.
	/// </summary>
	private bool enableCamMovement = false;

	[System.Serializable]
	public struct SubPanel {
		public string name;
		public PanelController panel;
	}

	public List<SubPanel> listToUse;
	public GameObject buttonPrefab;

	/// <summary>
	/// Restarts the alternation so the next click passes false again.
	/// </summary>
	public void Reset()
	{
		enableCamMovement = false;
	}

	void Start()
	{
		if (ObjectUtil.IsNull(listToUse)) {
			return;
		}

		
		foreach (var item in listToUse) {

			GameObject entity_item = Instantiate(buttonPrefab);
			entity_item.transform.SetParent(panel.transform);
			// The object name and the label both use the localized text from the base class's
			// injected service.
			entity_item.name = _localization.Get(item.name);
			Button b = entity_item.GetComponent<Button>();


			TextMeshProUGUI text = entity_item.GetComponentInChildren<TextMeshProUGUI>();
			if(ObjectUtil.IsNotNull(text)) {
				text.text = _localization.Get(item.name);
			} 


			

			b.onClick.AddListener(() => {
				TogglePanel();//Close current panel
				item.panel.TogglePanel(enableCamMovement);//Open selected panel and manage the camera, if opened
				enableCamMovement = !enableCamMovement;
			});
		}
	}


}
