/*
 * Builds a two-level asset menu. Start resets the panel height, then calls InitList for each
 * sublist of assetsList and grows the panel by buttonSize for each one. InitList instantiates
 * buttonPrefab as a category button. The AssetsPanelController nested in that prefab acts as the
 * submenu, and clicking the button toggles it. Each asset in the sublist gets its own button under
 * the submenu's ItemsParent. Clicking an asset button asks the runtime menu to add the asset's
 * prefab as an Asset item, then closes the submenu and toggles this panel.
 */
using TrainingManager;
using TellaDor.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Builds the assets menu with one button per list and per asset
/// </summary>
public class AssetsPanelController : PanelController
{
    #region PUBLIC VARIABLES
    /// <summary>
    /// Root list whose Sublists each become a category button; when null, Start builds nothing and
    /// leaves the panel height untouched.
    /// </summary>
    public AssetsList assetsList;
   
    /// <summary>
    /// ConfigButton reads a Button from this prefab's root and an AssetsPanelController from its
    /// children, so every instance doubles as a button and as a submenu.
    /// </summary>
    public GameObject buttonPrefab;
    public Transform ItemsParent;
    public RectTransform panelToModify;
    #endregion

    #region PRIVATE VARIABLES
    [Inject]
    private ILocalizationService _localization;
    [Inject]
    private TMRuntimeMenu _tmRuntimeMenu;

    /// <summary>
    /// Height added per button: with the default (0, 30), a sublist of 4 assets gives its submenu a
    /// height of 120 while the width stays as it was.
    /// </summary>
    public Vector2 buttonSize = new Vector2(0, 30);
    #endregion

    #region METHODS
    #region PRIVATE METHODS
    private void Start()
    {
        if(assetsList != null)
        {
            var subList = assetsList.Sublists;
            // Height is zeroed first so the loop leaves it at exactly sublist count times
            // buttonSize.y, e.g. 3 sublists give 90.
            panelToModify.sizeDelta = new Vector2(panelToModify.sizeDelta.x, 0);
            foreach (var list in subList)
            {
                InitList(list);                
                panelToModify.sizeDelta += buttonSize;
            }
        }
    }

    /// <summary>
    /// Shared by category and asset buttons: instantiates, parents, localizes the object name and
    /// label, applies sprites and resets the local transform; the out values hand the new button
    /// and its nested controller back to InitList.
    /// </summary>
    private void ConfigButton(string name, Sprite normalIcon, Sprite hoverIcon, out GameObject buttonGo, out Button buttonUI, out AssetsPanelController panelController, Transform parent = null)
    {
        buttonGo = Instantiate(buttonPrefab);
        panelController = buttonGo.GetComponentInChildren<AssetsPanelController>();
        if (parent != null)
        {
            buttonGo.transform.SetParent(parent);
        }
        else
        {
        buttonGo.transform.SetParent(panelController.gameObject.transform);
        }
        buttonGo.name = _localization.Get(name);
        buttonUI = buttonGo.GetComponent<Button>();
        // Only the highlighted sprite is set on a fresh SpriteState, so the other transition
        // states get no sprite of their own.
        SpriteState state = new SpriteState();
        state.highlightedSprite = hoverIcon;
        buttonUI.spriteState = state;

        var label = buttonGo.GetComponentInChildren<TextMeshProUGUI>();
        if(label != null)
        {
            label.text = _localization.Get(name);
        }
        // GetComponentInChildren also searches the root object itself, so the first Image found,
        // possibly the button's own, receives the normal icon.
        var image = buttonGo.GetComponentInChildren<Image>();
        if (image != null)
        {
            image.sprite = normalIcon;
        }

        RectTransform auxRectTrans = buttonGo.transform.GetComponent<RectTransform>();
        // SetParent keeps the world pose by default, so local z, rotation and scale are reset
        // afterwards to keep the button flat and at unit size inside the canvas.
        auxRectTrans.localPosition = new Vector3(auxRectTrans.localPosition.x, auxRectTrans.localPosition.y, 0);
        buttonGo.transform.localRotation = Quaternion.identity;
        buttonGo.transform.localScale = Vector3.one;
    }
    #endregion

    #region PUBLIC METHODS
    public void InitList(AssetsList list)
    {
        GameObject buttonGo;
        Button buttonUI;
        AssetsPanelController panelController;        

        // The category button uses the list icon for both states and is parented under the panel
        // inherited from PanelController.
        ConfigButton(list.Description, list.Icon, list.Icon, out buttonGo, out buttonUI, out panelController, panel.transform);

        buttonUI.onClick.AddListener(() => { panelController.TogglePanel();} );

        // Called on the submenu before its panelToModify is resized below.
        panelController.GetPanelTransform();

        panelController.panelToModify.sizeDelta = new Vector2(panelController.panelToModify.sizeDelta.x, 0);
        foreach (var item in list.list)
        {
            GameObject itemButtonGo;
            Button itemButtonUI;
            AssetsPanelController itemPanelController;

            ConfigButton(item.Name, item.MenuIconNormal, item.MenuIconHover, out itemButtonGo, out itemButtonUI, out itemPanelController, panelController.ItemsParent);

            // Each lambda captures its own iteration's item, so every button adds its own prefab,
            // then closes the submenu and toggles this panel.
            itemButtonUI.onClick.AddListener(() => { AddItem(item.Prefab); panelController.TogglePanel(); TogglePanel(); });

            panelController.panelToModify.sizeDelta += buttonSize;
        }
    }

    void AddItem(GameObject prefab)
    {
        _tmRuntimeMenu.AddItem(prefab, TMItemType.Asset);
    }
    #endregion
    #endregion
}
