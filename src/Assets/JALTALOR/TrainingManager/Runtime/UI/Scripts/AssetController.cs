/*
 * Options panel for one placed asset. It listens to every click from the input-to-entities manager
 * and opens only when the clicked object's name ends with the same underscore-separated token as
 * its own name. When it opens, it fills its fields from the TMAsset looked up by the id in its
 * name. ModifyAsset parses the fields back into that asset, stores it and moves the parent object.
 * DeleteAsset removes the item, unsubscribes and destroys the parent. Restore adopts a given
 * asset, applies its pose and reads its scripts.
 */
using MojoSharp.SmartObjects;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TrainingManager;
using TrainingManager.Signals;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class AssetController : PanelController
{
    #region PRIVATE VARIABLES
    /// <summary>
    /// Parsed from the third underscore-separated part of this object's name, e.g. "Asset_Panel_12"
    /// gives 12; UpdateValues or Restore must run before DeleteAsset uses it.
    /// </summary>
    private int _aId;

    /// <summary>
    /// Stays null until UpdateValues or Restore sets it; ModifyAsset and SaveScripts need it set
    /// first.
    /// </summary>
    private TMAsset _asset;

    //information panel
    [SerializeField] private InputField _name;
    [SerializeField] private InputField _pX;
    [SerializeField] private InputField _pY;
    [SerializeField] private InputField _pZ;
    [SerializeField] private InputField _rX;
    [SerializeField] private InputField _rY;
    [SerializeField] private InputField _rZ;
    [SerializeField] private InputField _sX;
    [SerializeField] private InputField _sY;
    [SerializeField] private InputField _sZ;
    [SerializeField] private Toggle _collisionable;
    [SerializeField] private InputField _transparency;
    [SerializeField] private Toggle _enabled;

    #endregion

    #region METHODS
    #region PRIVATE METHODS
    /// <summary>
    /// Subscribing here means every AssetController in the scene receives every click, and each
    /// decides in ShowOptionsPanel whether it is the target.
    /// </summary>
    [Inject]
    private void Construct(TMInputToEntitiesManager inputToEntitiesManager, ITrainingManagerEditorGlobalService tmGlobalService,
        IAWSCameraService tmCameraService, CameraEnableMovement cameraEnableMovement, TMRuntimeDialog runtimeDialog)
    {
        _tmInputToEntitiesManager = inputToEntitiesManager;
        _tmCameraService = tmCameraService as TrainingManagerEditorCameraService;
        _tmGlobalService = tmGlobalService as TrainingManagerEditorGlobalService;
        _cameraEnableMovement = cameraEnableMovement;

        _tmInputToEntitiesManager.OnClick += ShowOptionsPanel;

        SetCanvasCamera(_tmCameraService.GetCamera());
        _smartObject = GetComponent<SmartObject>();

        ConfigDevelopTabs();

        _runtimeDialog = runtimeDialog;
    }

    /// <summary>
    /// Removes the click subscription made in Construct; DeleteAsset does the same before
    /// destroying the object.
    /// </summary>
    private void Dispose()
    {
        _tmInputToEntitiesManager.OnClick -= ShowOptionsPanel;
    }
    #endregion

    #region PUBLIC METHODS
    /// <summary>
    /// Key 280 leaves the panel as it is. Key 281 on a hit whose last name token matches ours
    /// toggles the panel; e.g. "Cube_7" matches "Asset_Panel_7". Any other hit, or a click on
    /// nothing, closes it.
    /// </summary>
    public void ShowOptionsPanel(Vector3 ground, GameObject hitObject, int key)
    {
        if (key == 280)
        {
            return;
        }
        else if (ObjectUtil.IsNotNull(hitObject))
        {
            var objectName = hitObject.name;
            var myName = gameObject.name;

            var objectSplitted = objectName.Split('_');
            var mySplitted = myName.Split('_');

            if (key == 281 && objectSplitted[objectSplitted.Length - 1].Equals(mySplitted[mySplitted.Length - 1]))
            {
                TogglePanel();

                // The rotation is read from the panel's great-grandparent, so this depends on that
                // hierarchy depth.
                FixPanelRotation(panel.transform.parent.transform.parent.transform.parent.localRotation);

                UpdateValues();
            }
            else
            {
                EnablePanel(false);
            }
        }
        else
        {
            EnablePanel(false);
        }        
    }

    /// <summary>
    /// Camera movement is re-enabled first; destroying the parent removes this controller too, so
    /// the unsubscription must happen before that.
    /// </summary>
    public void DeleteAsset()
    {
        EnableCameraMovement(true);
        _tmGlobalService.TMAssetsManager.DeleteItem(_aId);

        _tmInputToEntitiesManager.OnClick -= ShowOptionsPanel;

        Destroy(gameObject.transform.parent.gameObject);        
    }

    /// <summary>
    /// Resolves the asset lazily, only once. A name with fewer than three parts, or a non-numeric
    /// third part, makes Convert.ToInt32 or the index throw. If the lookup returns null, the fields
    /// keep their old text.
    /// </summary>
    private void UpdateValues()
    {
        if (ObjectUtil.IsNull(_asset))
        {
            string[] objectName = gameObject.name.Split('_');
            _aId = System.Convert.ToInt32(objectName[2]);
            _asset = _tmGlobalService.TMAssetsManager.GetItem(_aId);
        }
        
        if(ObjectUtil.IsNotNull(_asset))
        {
            _name.text = _asset.Name;
            _pX.text = _asset.Position.x.ToString();
            _pY.text = _asset.Position.y.ToString();
            _pZ.text = _asset.Position.z.ToString();
            _rX.text = _asset.Angle.x.ToString();
            _rY.text = _asset.Angle.y.ToString();
            _rZ.text = _asset.Angle.z.ToString();
            _sX.text = _asset.Size.x.ToString();
            _sY.text = _asset.Size.y.ToString();
            _sZ.text = _asset.Size.z.ToString();
            _collisionable.isOn = _asset.Collisionable;
            _transparency.text = _asset.TransparencyLevel.ToString();
            _enabled.isOn = _asset.Enabled;
        }                 
    }

    /// <summary>
    /// Every field is parsed before _asset changes, so empty or non-numeric text throws and leaves
    /// the asset untouched; parsing follows the current culture's decimal separator.
    /// </summary>
    public void ModifyAsset()
    {
        float px = System.Convert.ToSingle(_pX.text);
        float py = System.Convert.ToSingle(_pY.text);
        float pz = System.Convert.ToSingle(_pZ.text);
        float rx = System.Convert.ToSingle(_rX.text);
        float ry = System.Convert.ToSingle(_rY.text);
        float rz = System.Convert.ToSingle(_rZ.text);
        float sx = System.Convert.ToSingle(_sX.text);
        float sy = System.Convert.ToSingle(_sY.text);
        float sz = System.Convert.ToSingle(_sZ.text);
        float transparency = System.Convert.ToSingle(_transparency.text);
        _asset.Name = _name.text;        
        _asset.Position = new Vector3(px, py, pz);
        _asset.Angle = new Vector3(rx, ry, rz);
        _asset.Size = new Vector3(sx, sy, sz);
        _asset.Collisionable = _collisionable.isOn;
        _asset.TransparencyLevel = transparency;
        _asset.Enabled = _enabled.isOn;
        _tmGlobalService.TMAssetsManager.AddOrModify(_asset);

        // The visible asset is this panel's parent, so its transform is moved, rotated by the
        // entered Euler angles and scaled by Size.
        GameObject _main = gameObject.transform.parent.gameObject;
        _main.transform.SetPositionAndRotation(_asset.Position, Quaternion.Euler(_asset.Angle));
        _main.transform.localScale = _asset.Size;
    }

    /// <summary>
    /// The given asset replaces whatever the lookup found, so only _aId survives from that lookup.
    /// The parent's pose and scale then come from asset, and its scripts are loaded into the panel
    /// through ReadScripts.
    /// </summary>
    public void Restore(TMAsset asset)
    {
        if (ObjectUtil.IsNull(_asset))
        {
            string[] objectName = gameObject.name.Split('_');
            _aId = System.Convert.ToInt32(objectName[2]);
            _asset = _tmGlobalService.TMAssetsManager.GetItem(_aId);
        }
        _asset = asset;
        gameObject.transform.parent.transform.SetPositionAndRotation(_asset.Position, Quaternion.Euler(_asset.Angle));
        gameObject.transform.parent.transform.localScale = asset.Size;

        ReadScripts(_asset.Scripts);
    }
    
    /// <summary>
    /// Writes the panel's scripts into the cached asset's Scripts through the base overload.
    /// </summary>
    public void SaveScripts()
    {
        SaveScripts(_asset.Scripts);
    }  
    #endregion
    #endregion
}
