/*
 * Shows a confirmation popup that lists an exercise's parameters. Each Show overload runs the base
 * popup Show first and then adds one row per parameter from ExerciseParamsPopupData. The Zenject
 * PostInject has to run before any Show call, because it caches the localization service, the
 * simulation parameter database and the parameter icon atlas that row building reads. Each row
 * gets the localized parameter title and the localized display text of the chosen value, and the
 * SCENARIO entry also sets the popup image to that value's icon.
 */
using System;
using TellaDor.Configuration;
using Rewired;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Input;
using Zenject;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;

internal class ExerciseConfirmationPopup : COM_Popup
{
    [SerializeField] private VerticalLayoutGroup _gridComponent;

    private IConfiguration _configuration;
    private ILocalizationService _localization;
    private ParamDB                _paramDB;
    public Image                   image;
    private Atlas atlas;

    [Inject]
    private void PostInject(IConfiguration configuration, ILocalizationService localization)
    {
        _configuration = configuration;
        _localization = localization;
        _paramDB = _configuration.SimulationParametersDB;     
        // _guiService comes from the base popup class, and the atlas is requested once here and
        // then reused for every row.
        atlas = _guiService.GetAtlas("HUD_ExerciseParametersAtlas.asset", null);
    }

    public override void Show(IPopupData data)
    {
        ExerciseParamsPopupData parameters = data as ExerciseParamsPopupData;
        base.Show(parameters);
        CreateParamsHUDElement(parameters);        
    }

    public override void Show(IPopupData data, Func<string, bool> callback)
    {
        // The base receives the original data, while the rows are built from the cast result.
        ExerciseParamsPopupData parameters = data as ExerciseParamsPopupData;        
        base.Show(data, callback);
        CreateParamsHUDElement(parameters);
    }

    private void CreateParamsHUDElement(ExerciseParamsPopupData paramsPopupData)
    {        
        // The row prefab is loaded from Resources once per call and then reused for every
        // parameter.
        GameObject XMLParamsInfoButton = Resources.Load<GameObject>("XMLParamsInfoButton");

        foreach(var item in paramsPopupData.Params)
        {
            GameObject _object = HUDTools.AddChild(_gridComponent.gameObject, XMLParamsInfoButton);
            HDES_InfoParam param = _object.GetComponent<HDES_InfoParam>();
            // A row whose prefab lacks HDES_InfoParam is still added to the grid but left without
            // title or value.
            if (param != null)
            {
                ExerciseParam paramData = _paramDB.GetParamByID(item.Key);
                if (item.Key.Equals("SCENARIO"))
                {
                    // The key is the parameter ID looked up in the database, and the value selects
                    // which of that parameter's values supplies the icon and display text.
                    image.sprite = atlas.GetSprite(paramData.GetValue(item.Value).Icon);
                }
                param.m_Title.text = _localization.Get(paramData.Title);
                param.SetParamValue(_localization.Get(paramData.GetValue(item.Value).ShowValueAs));
            }            
        }
        // Forcing both layout passes sizes the grid with the new rows immediately, instead of
        // waiting for the next layout rebuild.
        _gridComponent.SetLayoutHorizontal();
        _gridComponent.SetLayoutVertical();
        // After building, this unloads assets that are no longer referenced and forces a garbage
        // collection.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    

    /// <summary>
    /// Replaces the cached atlas with the given object, and the cast throws if that object is not
    /// an Atlas.
    /// </summary>
    private void HandleOnAtlasReady(UnityEngine.Object _atlas)
    {
        atlas = (Atlas)_atlas;
    }
}
