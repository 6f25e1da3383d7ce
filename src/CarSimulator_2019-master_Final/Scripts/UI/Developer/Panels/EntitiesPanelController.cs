/*
 * Fills the panel with one button per asset in listToUse, each showing the asset's localized name
 * and menu icons. A click adds that asset's prefab as an entity through the runtime menu, then
 * toggles this panel.
 */
using TrainingManager;
using TellaDor.Services;

using TMPro;

using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class EntitiesPanelController : PanelController
{

	public AssetsList listToUse;
	public GameObject buttonPrefab;

	/// <summary>
	/// These private injected fields hide the base class fields of the same names, and code in this
	/// class reads these.
	/// </summary>
	[Inject]
	private ILocalizationService _localization;

	[Inject]
	private ITrainingManagerEditorSceneService _trainingManagerService;

	[Inject]
	private TMRuntimeMenu _tmRuntimeMenu;

	void Start()
	{
		if (ObjectUtil.IsNull(listToUse)) {
			return;
		}

		
		foreach (var item in listToUse.list) {

			GameObject entity_item = Instantiate(buttonPrefab);
			entity_item.transform.SetParent(panel.transform);
			entity_item.name = item.name;
			Button b = entity_item.GetComponent<Button>();

			SpriteState state = new SpriteState();
			state.highlightedSprite = item.MenuIconHover;
			b.spriteState = state;


			TextMeshProUGUI text = entity_item.GetComponentInChildren<TextMeshProUGUI>();
			if(ObjectUtil.IsNotNull(text)) {
				text.text = _localization.Get(item.Name);
			} 


			// GetComponentInChildren also checks the button object itself, so this may be the
			// button's own Image.
			Image image = entity_item.GetComponentInChildren<Image>();

			if(ObjectUtil.IsNotNull(image)) {
				image.sprite = item.MenuIconNormal;
			}

			

			b.onClick.AddListener(() => {
				AddItem(item.Prefab);
				TogglePanel();
			});

			// SetParent above kept the world transform, so the local z, rotation and scale are
			// reset here to lay the button flat in the panel.
			var rect = entity_item.transform.GetComponent<RectTransform>();
			rect.localPosition = new UnityEngine.Vector3(rect.localPosition.x, rect.localPosition.y, 0);

			entity_item.transform.localRotation = UnityEngine.Quaternion.identity;
			entity_item.transform.localScale = Vector3.one;
		}
	}


	void AddItem(GameObject prefab)
	{
		_tmRuntimeMenu.AddItem(prefab, TMItemType.Entity);
	}
}
