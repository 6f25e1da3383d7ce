/*
 * Drives a HUD panel that describes whichever exercise parameter value or control button the user
 * is on, and keeps a record of the values already chosen so that a strip of small category icons
 * can be drawn. Four event-hub messages feed it. ExerciseParam shows a category icon.
 * ExerciseParamValue fills the title, description and icons and then saves the value.
 * RefreshParamValues only saves the value. ButtonDescriptionInfo switches the panel to describe a
 * button. Saving stores the value in its HudExerciseParameter slot, fades out the other icon
 * groups, draws the value's own group and fills the description rows from the stored scene or
 * vehicle. Large scene and vehicle pictures come from a second atlas that may arrive later through
 * a callback.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.QUAVIVEL;
using System;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
  /// <summary>
  /// Fed entirely by event-hub messages. The inherited _guiService loads atlases and the inherited
  /// _paramDB supplies parameter categories.
  /// </summary>
  public class HCOM_ParameterDescription : AbstractParametersHComponent
  {
    /// <summary>
    /// Vehicle database. It is read only when a vehicleType value is saved, to copy that vehicle's
    /// capabilities into the visibility flags below.
    /// </summary>
    [Inject]
    private IVehicleDatabaseService vehicleDb;
    /// <summary>
    /// Source of SimulationParametersDB, which PostInject copies into _paramDB for category
    /// lookups.
    /// </summary>
    [Inject]
    private IConfiguration _configuration;
    /// <summary>
    /// Atlas for the title decorations and every small icon. OnParamValueRefresh replaces it
    /// whenever an event names another atlas, and so does OnControlButtonChange when the button
    /// info names one. Later drawing always reads whichever atlas was set last.
    /// </summary>
    private Atlas _atlas;
    /// <summary>
    /// Atlas for the large scene and vehicle picture in ParamSprite. It stays null until GetAtlas
    /// returns it or HandleOnAtlasReady delivers it. While it is null, LoadCurrentIcon parks the
    /// requested value in loadParamSprite.
    /// </summary>
    private Atlas _vehiclesScenesAtlas;
    public GameObject DescriptionRoot;
    public Text DescriptionRowHeaderLabel;
    /// <summary>
    /// Rows pair up by index with DescriptionsRowText: label i goes with text i. The loops are
    /// driven by this array's length.
    /// </summary>
    public Text[] DescriptionsRowLabel;
    public Text[] DescriptionsRowText;
    public Text ParamTitle;
    public Text ParamDescription;
    public Image ParamSprite;
    public Image ParamMiniSprite;
    /// <summary>
    /// Each slot keeps the last saved value for one parameter in parameterValue and that
    /// parameter's icon in parameterImage. GetCurrentParam reads these values back, and the Show*
    /// methods draw from them.
    /// </summary>
    public HudExerciseParameter SceneInScene;
    public HudExerciseParameter DayTimeInScene;
    public HudExerciseParameter WeatherInScene;
    public HudExerciseParameter WeatherIntensityInScene;
    public HudExerciseParameter SpawnPointInScene;
    public HudExerciseParameter WindIntensityInScene;
    public HudExerciseParameter WindDirectionInScene;
    public HudExerciseParameter SnowThicknessInScene;
    public HudExerciseParameter TrafficIntensityInScene;
    public HudExerciseParameter TimeInScene;
    public HudExerciseParameter VehicleInVehicle;
    public HudExerciseParameter ChargeTypeInVehicle;
    public HudExerciseParameter ChargeLevelInVehicle;
    public HudExerciseParameter ChargeViscosityInVehicle;
    public HudExerciseParameter LateralChargePositionInVehicle;
    public HudExerciseParameter VerticalChargePositionInVehicle;
    public HudExerciseParameter LongitudinalChargePositionInVehicle;
    /// <summary>
    /// This image is shown or hidden by positionChargeVisible alone. ShowVehicleIcon2 never assigns
    /// it a sprite.
    /// </summary>
    public HudExerciseParameter ChargePositionInVehicle;
    public HudExerciseParameter TransmissionTypeInVehicle;
    public HudExerciseParameter AbsInVehicle;
    public HudExerciseParameter AsrInVehicle;
    public HudExerciseParameter EspInVehicle;
    public HudExerciseParameter SpeedLimiterInAdvVehicle;
    public HudExerciseParameter CruiseSpeedInAdvVehicle;
    public HudExerciseParameter BlindSpotInAdvVehicle;
    public HudExerciseParameter ParkingSensorInAdvVehicle;
    public HudExerciseParameter ChainsInVehicle;
    public HudExerciseParameter InclinometerInVehicle;
    public HudExerciseParameter BreathalyzerInUser;
    public HudExerciseParameter TirednessInUser;
    public Image HeadBackground;
    public Image TitleSeparator;
    public Image FootBackground;
    public Image CategoryImage;
    public GameObject ParamDataButton;
    /// <summary>
    /// The flags from here through snowThickness are copied from the vehicle database when a
    /// vehicleType value is saved. The Show* methods check them before drawing the matching icons,
    /// and until a vehicle is saved they are false, so those icons stay hidden.
    /// </summary>
    private bool positionChargeVisible;
    private bool chargeViscosityVisible;
    private bool chargeTypeVisible;
    private bool blindSpotVisible;
    private bool cruiseSpeedVisible;
    private bool parkingSensorVisible;
    private bool limiterSpeed;
    private bool snowThickness;
    /// <summary>
    /// Set from the saved weather's AllowsChains field when it equals "1". It gates the chains icon
    /// in ShowPickupVehicleIcon2.
    /// </summary>
    private bool hasChainsAvailable;
    /// <summary>
    /// Set from the saved scenario's HasTraffic field when it equals "1". It gates the traffic icon
    /// in ShowAmbientIcon2.
    /// </summary>
    private bool hasTraffic;
    /// <summary>
    /// Holds a value whose large picture could not be drawn because the vehicles and scenes atlas
    /// was still null. HandleOnAtlasReady draws it and then clears this field. Only the most recent
    /// such value is kept.
    /// </summary>
    private ExerciseParamValue loadParamSprite;
    private IEventHUB _eventHub;
    /// <summary>
    /// The four subscription handles are stored so that OnDisable can remove each handler it
    /// registered.
    /// </summary>
    private Subscription<ExerciseParamValue> subsParamValueSubscription;
    private Subscription<RefreshParamValues> paramOptionValueSubscription;
    private Subscription<ExerciseParam> paramValueSubscription;
    private Subscription<ButtonDescriptionInfo> controlButtonsSubscription;
    /// <summary>
    /// Guards against subscribing twice when PostInject and OnEnable both run.
    /// </summary>
    private bool subscribed;

    /// <summary>
    /// Runs when injection completes. If OnEnable ran before injection, its null check on _eventHub
    /// skipped subscribing, so subscribing here covers that case.
    /// </summary>
    [Inject]
    private void PostInject(IEventHUB eventHub)
    {
      // Must be assigned before Subscribe, because Subscribe calls into the hub.
      this._eventHub = eventHub;
      this.Subscribe();
      // Requested with no callback. Handlers that find this atlas null later fetch it again by the
      // same name.
      this._atlas = this._guiService.GetAtlas("HUD_ExerciseParametersAtlas.asset", null);
      // Both the return value and the HandleOnAtlasReady callback assign _vehiclesScenesAtlas, so
      // whichever arrives with a loaded atlas makes it usable.
      this._vehiclesScenesAtlas = this._guiService.GetAtlas("HUD_VehiclesAndScenesAtlas.asset", new Action<UnityEngine.Object>(this.HandleOnAtlasReady));
      this._paramDB = this._configuration.SimulationParametersDB;
    }

    /// <summary>
    /// Switches the panel from a parameter to a control button. It writes the title and
    /// description, applies whichever decoration sprites the info names, fades out all parameter
    /// icons, hides the description rows and shows ParamDataButton. OnParamValueChange reverses the
    /// last two steps.
    /// </summary>
    private void OnControlButtonChange(ButtonDescriptionInfo info)
    {
      this.DescriptionRowHeaderLabel.text = Localization.Get(info.Title).ToUpper();
      this.ParamTitle.text = Localization.Get(info.Title);
      this.ParamDescription.text = Localization.Get(info.Description);
      // An atlas named in the button info replaces _atlas for every later handler, not only for
      // this call.
      if (ObjectUtil.IsNotNull(info.Atlas) && !info.Atlas.Equals(string.Empty))
        this._atlas = this._guiService.GetAtlas(info.Atlas, null);
      if ((UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        // Each sprite field is applied only when its name is present and non-empty. Fields left
        // unnamed keep whatever sprite the previous event set.
        if (ObjectUtil.IsNotNull(info.MiniIcon) && !info.MiniIcon.Equals(string.Empty))
        {
          this.ParamMiniSprite.sprite = this._atlas.GetSprite(info.MiniIcon);
          this.ParamMiniSprite.CrossFadeAlpha(1f, 1.8f, false);
        }
        if (ObjectUtil.IsNotNull(info.HeadBackground) && !info.HeadBackground.Equals(string.Empty))
          this.HeadBackground.sprite = this._atlas.GetSprite(info.HeadBackground);
        if (ObjectUtil.IsNotNull(info.TitleSeparator) && !info.TitleSeparator.Equals(string.Empty))
          this.TitleSeparator.sprite = this._atlas.GetSprite(info.TitleSeparator);
        // The footer differs from the other decorations: an empty name, or a name the atlas cannot
        // resolve, fades it out over 0.4 s instead of leaving the old sprite visible.
        if (ObjectUtil.IsNotNull(info.FootBackground) && !info.FootBackground.Equals(string.Empty))
        {
          Sprite sprite = this._atlas.GetSprite(info.FootBackground);
          if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
          {
            this.FootBackground.sprite = sprite;
            this.FootBackground.CrossFadeAlpha(1f, 0.4f, false);
          }
          else
            this.FootBackground.CrossFadeAlpha(0.0f, 0.4f, false);
        }
        else
          this.FootBackground.CrossFadeAlpha(0.0f, 0.4f, false);
        if (ObjectUtil.IsNotNull(info.Icon) && !info.Icon.Equals(string.Empty))
          this.ParamSprite.sprite = this._atlas.GetSprite(info.Icon);
      }
      // A button has no parameter category, so the category icon set by OnParamChange is faded
      // out.
      this.CategoryImage.CrossFadeAlpha(0.0f, 0.4f, false);
      // Hides every row. The second condition stops the text array from being indexed past its end
      // when it is shorter than the label array.
      for (int index = 0; index < this.DescriptionsRowLabel.Length; ++index)
      {
        this.DescriptionsRowLabel[index].gameObject.SetActive(false);
        if (index < this.DescriptionsRowText.Length)
          this.DescriptionsRowText[index].gameObject.SetActive(false);
      }
      // All six icon groups fade out, so none of the parameter strip remains while a button is
      // described.
      this.HideSceneCategoryImages();
      this.HideVehicleCategoryImages();
      this.HideAdvancedVehicleCategoryImages();
      this.HideAmbientCategoryImages();
      this.HideUserCategoryImages();
      this.HidePickupVehicleCategoryImages();
      // Only the exact title key "menu_accept" gets the confirm caption; every other button gets
      // the select-mode caption. ParamDataButton must carry a Text component, because the result
      // of GetComponent is used directly.
      if (info.Title.Equals("menu_accept"))
        this.ParamDataButton.GetComponent<Text>().text = Localization.Get("menu_confirm");
      else
        this.ParamDataButton.GetComponent<Text>().text = Localization.Get("menu_select_mode");
      // Shown here and hidden again by OnParamValueChange, so the action caption appears only
      // while a button is described.
      this.ParamDataButton.SetActive(true);
    }

    /// <summary>
    /// Fades the weather, day-time, wind and traffic icons to alpha 0 over 0.4 s without
    /// deactivating them. Weather intensity has no icon of its own here, because ShowAmbientIcon2
    /// folds it into the weather sprite name.
    /// </summary>
    private void HideAmbientCategoryImages()
    {
      this.DayTimeInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.WeatherInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.WindIntensityInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.WindDirectionInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.TrafficIntensityInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      // The snow image is null-checked before fading, unlike the other images in this method.
      if (!ObjectUtil.IsNotNull((UnityEngine.Object) this.SnowThicknessInScene.parameterImage))
        return;
      this.SnowThicknessInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
    }

    /// <summary>
    /// The scene group holds only session time and spawn point. The scenario itself appears as the
    /// large ParamSprite picture, not in this strip.
    /// </summary>
    private void HideSceneCategoryImages()
    {
      this.TimeInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.SpawnPointInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
    }

    /// <summary>
    /// Fades every charge-related icon and the transmission icon. The LayoutElement settings that
    /// ShowVehicleIcon2 applies are left unchanged.
    /// </summary>
    private void HideVehicleCategoryImages()
    {
      this.ChargeTypeInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.ChargeLevelInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.ChargeViscosityInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.ChargePositionInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.LateralChargePositionInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.VerticalChargePositionInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.LongitudinalChargePositionInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.TransmissionTypeInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
    }

    /// <summary>
    /// Fades out the seven driver-assistance icons that ShowAdvancedVehicleIcon2 draws.
    /// </summary>
    private void HideAdvancedVehicleCategoryImages()
    {
      this.AbsInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.AsrInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.EspInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.SpeedLimiterInAdvVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.CruiseSpeedInAdvVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.BlindSpotInAdvVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.ParkingSensorInAdvVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
    }

    /// <summary>
    /// Fades out the chains and inclinometer icons that ShowPickupVehicleIcon2 draws.
    /// </summary>
    private void HidePickupVehicleCategoryImages()
    {
      this.ChainsInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.InclinometerInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
    }

    /// <summary>
    /// Fades out the two user-state icons that ShowUserCategoryImages draws.
    /// </summary>
    private void HideUserCategoryImages()
    {
      this.BreathalyzerInUser.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      this.TirednessInUser.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
    }

    /// <summary>
    /// Shows the icon of the category the parameter belongs to. The category id must exist in
    /// _paramDB.Categories, because the result of Find is dereferenced without a check.
    /// </summary>
    private void OnParamChange(ExerciseParam param)
    {
      // Fetches the parameter atlas again in case the earlier request returned null.
      if (ObjectUtil.IsNull((UnityEngine.Object) this._atlas))
        this._atlas = this._guiService.GetAtlas("HUD_ExerciseParametersAtlas.asset", null);
      this.CategoryImage.sprite = this._atlas.GetSprite(this._paramDB.Categories.Find(x => x.Id.Equals(param.Category)).Icon);
      this.CategoryImage.CrossFadeAlpha(1f, 0.4f, false);
    }

    /// <summary>
    /// Main display path for a highlighted value. The order is: resolve a "-1" placeholder to the
    /// stored value, hide the action button, update the header and rows, write the title and
    /// description, draw the large and mini icons, then save the value. Saving refreshes the icon
    /// strip and the row texts.
    /// </summary>
    private void OnParamValueChange(ExerciseParamValue paramValue)
    {
      // Loads the atlas named by the value only when none is loaded yet. An atlas already in place
      // is kept even if this value names another one.
      if (ObjectUtil.IsNull((UnityEngine.Object) this._atlas) && ObjectUtil.IsNotNull(paramValue.MiniIcon))
        this._atlas = this._guiService.GetAtlas(paramValue.Atlas, null);
      // "-1" marks a value without a concrete option, so the value saved earlier under the same ID
      // is shown instead. For example, a weatherType event with Value "-1" redisplays the last
      // saved weather. When nothing is stored, or the ID is not one GetCurrentParam knows, the
      // "-1" value itself is used.
      if (paramValue.Value == "-1")
      {
        ExerciseParamValue currentParam = this.GetCurrentParam(paramValue.ID);
        if (currentParam != null)
          paramValue = currentParam;
      }
      // A parameter is being described, so the button caption shown by OnControlButtonChange is
      // hidden.
      this.ParamDataButton.SetActive(false);
      if ((UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        // Unlike OnControlButtonChange, this always assigns the head background, even when the
        // value's HeadBackground name is empty.
        this.HeadBackground.sprite = this._atlas.GetSprite(paramValue.HeadBackground);
      }
      // Reactivates the rows hidden by OnControlButtonChange. A row cleared to an empty string is
      // still activated. The texts are overwritten by RefreshParameterInformation when
      // SaveCurrentsParameters runs at the end of this method.
      foreach (Text rowLabel in this.DescriptionsRowLabel)
      {
        if (ObjectUtil.IsNotNull(rowLabel.text))
          rowLabel.gameObject.SetActive(true);
      }
      foreach (Text rowText in this.DescriptionsRowText)
      {
        if (ObjectUtil.IsNotNull(rowText.text))
          rowText.gameObject.SetActive(true);
      }
      this.ParamTitle.text = Localization.Get(paramValue.Title);
      this.ParamDescription.text = Localization.Get(paramValue.Description);
      // Picks the large picture from the vehicles and scenes atlas, which is either the value's
      // own scene or vehicle picture or the stored one.
      this.LoadCurrentIcon(this.ParamSprite, paramValue);
      if (!string.IsNullOrEmpty(paramValue.MiniIcon))
      {
        if ((UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
        {
          // A weather intensity mini icon is named by prefixing the stored weather's MiniIcon. For
          // example, weather "A" with intensity "B" looks up "AB". With no weather saved, the mini
          // sprite is left unchanged but is still faded in.
          if (paramValue.ID.Equals("weatherIntensity"))
          {
            if (this.WeatherInScene.parameterValue != null)
              this._atlas.AssignSprite(this.ParamMiniSprite, this.WeatherInScene.parameterValue.MiniIcon + paramValue.MiniIcon);
          }
          else
            this._atlas.AssignSprite(this.ParamMiniSprite, paramValue.MiniIcon);
          this.ParamMiniSprite.CrossFadeAlpha(1f, 1.8f, false);
        }
      }
      else
        this.ParamMiniSprite.CrossFadeAlpha(0.0f, 0.4f, false);
      // Must run last, because it redraws the icon strip and the description rows from the value
      // settled above.
      this.SaveCurrentsParameters(paramValue);
    }

    /// <summary>
    /// Stores a value and redraws its icon group and rows without touching the title, description
    /// or mini icon. RefreshParamValues is used here as an ExerciseParamValue.
    /// </summary>
    private void OnParamValueRefresh(RefreshParamValues pValue)
    {
      ExerciseParamValue paramValue = pValue;
      // Unlike OnParamValueChange, this always replaces _atlas with the atlas the event names.
      this._atlas = this._guiService.GetAtlas(paramValue.Atlas, null);
      // The same "-1" substitution as OnParamValueChange: the value already stored for this ID is
      // saved again, which redraws its group.
      if (paramValue.Value == "-1")
      {
        ExerciseParamValue currentParam = this.GetCurrentParam(paramValue.ID);
        if (currentParam != null)
          paramValue = currentParam;
      }
      this.SaveCurrentsParameters(paramValue);
    }

    /// <summary>
    /// Maps a parameter ID to the value stored in its slot. The match is exact and case-sensitive.
    /// An unlisted ID, or a slot that has never been saved, returns null.
    /// </summary>
    private ExerciseParamValue GetCurrentParam(string key)
    {
      ExerciseParamValue exerciseParamValue = null;
      switch (key)
      {
        case "scenario":
          exerciseParamValue = this.SceneInScene.parameterValue;
          break;
        case "vehicleType":
          exerciseParamValue = this.VehicleInVehicle.parameterValue;
          break;
        case "spawnPoint":
          exerciseParamValue = this.SpawnPointInScene.parameterValue;
          break;
        case "sessionTime":
          exerciseParamValue = this.TimeInScene.parameterValue;
          break;
        case "dayTime":
          exerciseParamValue = this.DayTimeInScene.parameterValue;
          break;
        case "transmissionType":
          exerciseParamValue = this.TransmissionTypeInVehicle.parameterValue;
          break;
        case "weatherType":
          exerciseParamValue = this.WeatherInScene.parameterValue;
          break;
        case "weatherIntensity":
          exerciseParamValue = this.WeatherIntensityInScene.parameterValue;
          break;
        case "weightCharge":
          exerciseParamValue = this.ChargeLevelInVehicle.parameterValue;
          break;
        case "chargeViscosity":
          exerciseParamValue = this.ChargeViscosityInVehicle.parameterValue;
          break;
        case "positionCharge":
          exerciseParamValue = this.ChargePositionInVehicle.parameterValue;
          break;
        case "latPositionCharge":
          exerciseParamValue = this.LateralChargePositionInVehicle.parameterValue;
          break;
        case "verPositionCharge":
          exerciseParamValue = this.VerticalChargePositionInVehicle.parameterValue;
          break;
        case "chargeType":
          exerciseParamValue = this.ChargeTypeInVehicle.parameterValue;
          break;
        case "windDirection":
          exerciseParamValue = this.WindDirectionInScene.parameterValue;
          break;
        case "windIntensity":
          exerciseParamValue = this.WindIntensityInScene.parameterValue;
          break;
        case "snowThickness":
          exerciseParamValue = this.SnowThicknessInScene.parameterValue;
          break;
        case "trafficIntensity":
          exerciseParamValue = this.TrafficIntensityInScene.parameterValue;
          break;
        case "abs":
          exerciseParamValue = this.AbsInVehicle.parameterValue;
          break;
        case "asr":
          exerciseParamValue = this.AsrInVehicle.parameterValue;
          break;
        case "esp":
          exerciseParamValue = this.EspInVehicle.parameterValue;
          break;
        case "parkingSensor":
          exerciseParamValue = this.ParkingSensorInAdvVehicle.parameterValue;
          break;
        case "blindSpotSensor":
          exerciseParamValue = this.BlindSpotInAdvVehicle.parameterValue;
          break;
        case "cruiseSpeed":
          exerciseParamValue = this.CruiseSpeedInAdvVehicle.parameterValue;
          break;
        case "speedLimiter":
          exerciseParamValue = this.SpeedLimiterInAdvVehicle.parameterValue;
          break;
        case "CHAINS":
          exerciseParamValue = this.ChainsInVehicle.parameterValue;
          break;
        case "INCLINOMETER":
          exerciseParamValue = this.InclinometerInVehicle.parameterValue;
          break;
        case "BREATHALYZER_LEVEL":
          exerciseParamValue = this.BreathalyzerInUser.parameterValue;
          break;
        case "TIREDNESS_LEVEL":
          exerciseParamValue = this.TirednessInUser.parameterValue;
          break;
      }
      return exerciseParamValue;
    }

    /// <summary>
    /// Sets the large picture. A scenario or vehicle value shows its own Icon. A scene or ambient
    /// parameter shows the stored scenario's picture, and a vehicle-related parameter shows the
    /// stored vehicle's picture. Any other ID leaves the sprite unchanged.
    /// </summary>
    private void LoadCurrentIcon(Image paramSprite, ExerciseParamValue paramValue)
    {
      // Scenario and vehicle values each name their atlas, so it is requested again with the ready
      // callback. The returned value replaces the field, and it may still be null until the
      // callback runs.
      if (paramValue.ID.Equals("scenario") || paramValue.ID.Equals("vehicleType"))
        this._vehiclesScenesAtlas = this._guiService.GetAtlas(paramValue.Atlas, new Action<UnityEngine.Object>(this.HandleOnAtlasReady));
      // While the atlas is absent, the value is parked. HandleOnAtlasReady calls this method again
      // with it once the atlas arrives.
      if ((UnityEngine.Object) this._vehiclesScenesAtlas == (UnityEngine.Object) null)
      {
        this.loadParamSprite = paramValue;
      }
      else
      {
        switch (paramValue.ID)
        {
          case "scenario":
          case "vehicleType":
            paramSprite.sprite = this._vehiclesScenesAtlas.GetSprite(paramValue.Icon);
            break;
          case "spawnPoint":
          case "sessionTime":
          case "dayTime":
          case "weatherType":
          case "weatherIntensity":
          case "windIntensity":
          case "windDirection":
          case "snowThickness":
          case "trafficIntensity":
            // For example, selecting a dayTime value shows the stored scenario's picture. If no
            // scenario is stored yet, the previous sprite stays.
            if (this.SceneInScene.parameterValue != null)
              paramSprite.sprite = this._vehiclesScenesAtlas.GetSprite(this.SceneInScene.parameterValue.Icon);
            break;
          case "transmissionType":
          case "chargeType":
          case "weightCharge":
          case "chargeViscosity":
          case "positionCharge":
          case "latPositionCharge":
          case "VERT_POSITION_CHARGE":
          case "abs":
          case "asr":
          case "esp":
          case "blindSpotSensor":
          case "cruiseSpeed":
          case "speedLimiter":
          case "parkingSensor":
          case "inclinometer":
          case "chains":
          case "breathalyzer":
          case "tiredness":
            // When no vehicle is stored yet, the picture is left as it was.
            if (this.VehicleInVehicle.parameterValue != null)
              paramSprite.sprite = this._vehiclesScenesAtlas.GetSprite(this.VehicleInVehicle.parameterValue.Icon);
            break;
        }
      }
    }

    /// <summary>
    /// Stores the value in the slot matching its ID. It then fades out the five other icon groups,
    /// draws the value's own group, and fills the description rows. Scene and ambient parameters
    /// take rows from the stored scenario; every other parameter takes them from the stored
    /// vehicle. An ID that matches no case does nothing.
    /// </summary>
    private void SaveCurrentsParameters(ExerciseParamValue paramValue)
    {
      switch (paramValue.ID)
      {
        case "scenario":
          if (this.SceneInScene.parameterValue == null)
            this.SceneInScene.parameterValue = new ExerciseParamValue();
          this.SceneInScene.parameterValue = paramValue;
          // Read by ShowAmbientIcon2, so the traffic icon reflects a new scenario only the next
          // time an ambient parameter is saved.
          this.hasTraffic = this.SceneInScene.parameterValue.HasTraffic.Equals("1");
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowSceneIcon2();
          // Rows come from the scenario's AdditionalInfo. The other scene and ambient cases also
          // pass the stored scenario, so a scenario must be saved before them, because
          // RefreshParameterInformation dereferences it.
          this.RefreshParameterInformation(paramValue, this.SceneInScene.parameterValue);
          break;
        case "spawnPoint":
          if (this.SpawnPointInScene.parameterValue == null)
            this.SpawnPointInScene.parameterValue = new ExerciseParamValue();
          this.SpawnPointInScene.parameterValue = paramValue;
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowSceneIcon2();
          this.RefreshParameterInformation(paramValue, this.SceneInScene.parameterValue);
          break;
        case "sessionTime":
          if (this.TimeInScene.parameterValue == null)
            this.TimeInScene.parameterValue = new ExerciseParamValue();
          this.TimeInScene.parameterValue = paramValue;
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowSceneIcon2();
          this.RefreshParameterInformation(paramValue, this.SceneInScene.parameterValue);
          break;
        // Day time belongs to the ambient group. The scene group is hidden and ShowAmbientIcon2
        // draws the ambient group, while the rows still come from the stored scenario.
        case "dayTime":
          if (this.DayTimeInScene.parameterValue == null)
            this.DayTimeInScene.parameterValue = new ExerciseParamValue();
          this.DayTimeInScene.parameterValue = paramValue;
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideSceneCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAmbientIcon2();
          this.RefreshParameterInformation(paramValue, this.SceneInScene.parameterValue);
          break;
        case "windIntensity":
          if (this.WindIntensityInScene.parameterValue == null)
            this.WindIntensityInScene.parameterValue = new ExerciseParamValue();
          this.WindIntensityInScene.parameterValue = paramValue;
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideSceneCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAmbientIcon2();
          this.RefreshParameterInformation(paramValue, this.SceneInScene.parameterValue);
          break;
        case "windDirection":
          if (this.WindDirectionInScene.parameterValue == null)
            this.WindDirectionInScene.parameterValue = new ExerciseParamValue();
          this.WindDirectionInScene.parameterValue = paramValue;
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideSceneCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAmbientIcon2();
          this.RefreshParameterInformation(paramValue, this.SceneInScene.parameterValue);
          break;
        case "snowThickness":
          if (this.SnowThicknessInScene.parameterValue == null)
            this.SnowThicknessInScene.parameterValue = new ExerciseParamValue();
          this.SnowThicknessInScene.parameterValue = paramValue;
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideSceneCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAmbientIcon2();
          this.RefreshParameterInformation(paramValue, this.SceneInScene.parameterValue);
          break;
        case "trafficIntensity":
          if (this.TrafficIntensityInScene.parameterValue == null)
            this.TrafficIntensityInScene.parameterValue = new ExerciseParamValue();
          this.TrafficIntensityInScene.parameterValue = paramValue;
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideSceneCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAmbientIcon2();
          this.RefreshParameterInformation(paramValue, this.SceneInScene.parameterValue);
          break;
        case "weatherType":
          if (this.WeatherInScene.parameterValue == null)
            this.WeatherInScene.parameterValue = new ExerciseParamValue();
          this.WeatherInScene.parameterValue = paramValue;
          // Read by ShowPickupVehicleIcon2 to decide whether the chains icon can appear.
          this.hasChainsAvailable = this.WeatherInScene.parameterValue.AllowsChains.Equals("1");
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideSceneCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAmbientIcon2();
          this.RefreshParameterInformation(paramValue, this.SceneInScene.parameterValue);
          break;
        // Weather intensity has no icon of its own. ShowAmbientIcon2 combines it with the weather
        // MiniIcon when the weather's HasIntensity field equals "1".
        case "weatherIntensity":
          if (this.WeatherIntensityInScene.parameterValue == null)
            this.WeatherIntensityInScene.parameterValue = new ExerciseParamValue();
          this.WeatherIntensityInScene.parameterValue = paramValue;
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideSceneCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAmbientIcon2();
          this.RefreshParameterInformation(paramValue, this.SceneInScene.parameterValue);
          break;
        case "vehicleType":
          if (this.VehicleInVehicle.parameterValue == null)
            this.VehicleInVehicle.parameterValue = new ExerciseParamValue();
          this.VehicleInVehicle.parameterValue = paramValue;
          // Each flag comes from the database entry found by the vehicle's Value through
          // GetByMenuKey, which is called once per flag with the same key. That lookup must return
          // an entry, because its result is used directly.
          this.chargeTypeVisible = this.vehicleDb.GetByMenuKey(this.VehicleInVehicle.parameterValue.Value).AllowableLoadType();
          this.blindSpotVisible = this.vehicleDb.GetByMenuKey(this.VehicleInVehicle.parameterValue.Value).BlindSpotOnBoardOnBoard();
          this.cruiseSpeedVisible = this.vehicleDb.GetByMenuKey(this.VehicleInVehicle.parameterValue.Value).CruiseSpeedOnBoard();
          this.parkingSensorVisible = this.vehicleDb.GetByMenuKey(this.VehicleInVehicle.parameterValue.Value).ParkingSensorOnBoard();
          this.limiterSpeed = this.vehicleDb.GetByMenuKey(this.VehicleInVehicle.parameterValue.Value).SpeedLimiterOnBoard();
          this.chargeViscosityVisible = this.vehicleDb.GetByMenuKey(this.VehicleInVehicle.parameterValue.Value).AllowableLoadViscosity();
          this.positionChargeVisible = this.vehicleDb.GetByMenuKey(this.VehicleInVehicle.parameterValue.Value).AllowableLoad();
          // The snow flag comes from the vehicle, not the scene, and gates the snow icon in
          // ShowAmbientIcon2.
          this.snowThickness = this.vehicleDb.GetByMenuKey(this.VehicleInVehicle.parameterValue.Value).HasSnowThickness();
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowVehicleIcon2();
          // Rows come from the vehicle's AdditionalInfo. Every later vehicle, advanced, pickup and
          // user case passes the stored vehicle too, so a vehicle must be saved before them.
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "transmissionType":
          if (this.TransmissionTypeInVehicle.parameterValue == null)
            this.TransmissionTypeInVehicle.parameterValue = new ExerciseParamValue();
          this.TransmissionTypeInVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "weightCharge":
          if (this.ChargeLevelInVehicle.parameterValue == null)
            this.ChargeLevelInVehicle.parameterValue = new ExerciseParamValue();
          this.ChargeLevelInVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "chargeViscosity":
          if (this.ChargeViscosityInVehicle.parameterValue == null)
            this.ChargeViscosityInVehicle.parameterValue = new ExerciseParamValue();
          this.ChargeViscosityInVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        // positionCharge values are stored in the longitudinal slot, and ShowVehicleIcon2 draws
        // them through that slot's image.
        case "positionCharge":
          if (this.LongitudinalChargePositionInVehicle.parameterValue == null)
            this.LongitudinalChargePositionInVehicle.parameterValue = new ExerciseParamValue();
          this.LongitudinalChargePositionInVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "latPositionCharge":
          if (this.LateralChargePositionInVehicle.parameterValue == null)
            this.LateralChargePositionInVehicle.parameterValue = new ExerciseParamValue();
          this.LateralChargePositionInVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "verPositionCharge":
          if (this.VerticalChargePositionInVehicle.parameterValue == null)
            this.VerticalChargePositionInVehicle.parameterValue = new ExerciseParamValue();
          this.VerticalChargePositionInVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "chargeType":
          if (this.ChargeTypeInVehicle.parameterValue == null)
            this.ChargeTypeInVehicle.parameterValue = new ExerciseParamValue();
          this.ChargeTypeInVehicle.parameterValue = paramValue;
          // For DANGEROUS_LIQUID and LIQUID charges, this overwrites the Icon of the stored
          // vehicle object in place with a tanker picture name and redraws ParamSprite. Other
          // charge types leave the Icon as it is, so an override stays until a new vehicleType
          // value is saved.
          if (ObjectUtil.IsNotNull(this.VehicleInVehicle.parameterValue))
          {
            if (paramValue.Value.Equals("DANGEROUS_LIQUID"))
            {
              this.VehicleInVehicle.parameterValue.Icon = "GP_CamArtCistPeligroso2";
              this.LoadCurrentIcon(this.ParamSprite, this.VehicleInVehicle.parameterValue);
            }
            else if (paramValue.Value.Equals("LIQUID"))
            {
              this.VehicleInVehicle.parameterValue.Icon = "GP_CamArtCist2";
              this.LoadCurrentIcon(this.ParamSprite, this.VehicleInVehicle.parameterValue);
            }
          }
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        // The driver-assistance cases draw the advanced group, and their rows still come from the
        // stored vehicle.
        case "abs":
          if (this.AbsInVehicle.parameterValue == null)
            this.AbsInVehicle.parameterValue = new ExerciseParamValue();
          this.AbsInVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAdvancedVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "asr":
          if (this.AsrInVehicle.parameterValue == null)
            this.AsrInVehicle.parameterValue = new ExerciseParamValue();
          this.AsrInVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAdvancedVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "esp":
          if (this.EspInVehicle.parameterValue == null)
            this.EspInVehicle.parameterValue = new ExerciseParamValue();
          this.EspInVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAdvancedVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "speedLimiter":
          if (this.SpeedLimiterInAdvVehicle.parameterValue == null)
            this.SpeedLimiterInAdvVehicle.parameterValue = new ExerciseParamValue();
          this.SpeedLimiterInAdvVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAdvancedVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "parkingSensor":
          if (this.ParkingSensorInAdvVehicle.parameterValue == null)
            this.ParkingSensorInAdvVehicle.parameterValue = new ExerciseParamValue();
          this.ParkingSensorInAdvVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAdvancedVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "cruiseSpeed":
          if (this.CruiseSpeedInAdvVehicle.parameterValue == null)
            this.CruiseSpeedInAdvVehicle.parameterValue = new ExerciseParamValue();
          this.CruiseSpeedInAdvVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAdvancedVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "blindSpotSensor":
          if (this.BlindSpotInAdvVehicle.parameterValue == null)
            this.BlindSpotInAdvVehicle.parameterValue = new ExerciseParamValue();
          this.BlindSpotInAdvVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowAdvancedVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        // Chains and inclinometer form the pickup group drawn by ShowPickupVehicleIcon2.
        case "chains":
          if (this.ChainsInVehicle.parameterValue == null)
            this.ChainsInVehicle.parameterValue = new ExerciseParamValue();
          this.ChainsInVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.ShowPickupVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "inclinometer":
          if (this.InclinometerInVehicle.parameterValue == null)
            this.InclinometerInVehicle.parameterValue = new ExerciseParamValue();
          this.InclinometerInVehicle.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideVehicleCategoryImages();
          this.HideUserCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.ShowPickupVehicleIcon2();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        // The user-state cases show the user group, and their rows come from the stored vehicle,
        // like the other non-scene cases.
        case "breathalyzer":
          if (this.BreathalyzerInUser.parameterValue == null)
            this.BreathalyzerInUser.parameterValue = new ExerciseParamValue();
          this.BreathalyzerInUser.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowUserCategoryImages();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
        case "tiredness":
          if (this.TirednessInUser.parameterValue == null)
            this.TirednessInUser.parameterValue = new ExerciseParamValue();
          this.TirednessInUser.parameterValue = paramValue;
          this.HideSceneCategoryImages();
          this.HideAmbientCategoryImages();
          this.HideVehicleCategoryImages();
          this.HideAdvancedVehicleCategoryImages();
          this.HidePickupVehicleCategoryImages();
          this.ShowUserCategoryImages();
          this.RefreshParameterInformation(paramValue, this.VehicleInVehicle.parameterValue);
          break;
      }
    }

    /// <summary>
    /// Draws the vehicle icon group under the GP_Divfooter2 footer. Each icon's sprite name is its
    /// stored MiniIcon plus "_icon2", so MiniIcon "A" looks up "A_icon2". An icon appears only when
    /// its value is stored, the atlas is loaded and the vehicle capability flag allows it.
    /// Otherwise it fades out over 0.4 s.
    /// </summary>
    private void ShowVehicleIcon2()
    {
      if ((UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        Sprite sprite = this._atlas.GetSprite("GP_Divfooter2");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.FootBackground.sprite = sprite;
          this.FootBackground.CrossFadeAlpha(1f, 0.4f, false);
        }
        else
          this.FootBackground.CrossFadeAlpha(0.0f, 0.4f, false);
      }
      // Viscosity and charge position also toggle LayoutElement.ignoreLayout, so a hidden icon
      // leaves no gap in the layout. Those images must carry a LayoutElement, because the
      // GetComponent result is used directly.
      if (this.ChargeViscosityInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.chargeViscosityVisible)
      {
        this.ChargeViscosityInVehicle.parameterImage.gameObject.GetComponent<LayoutElement>().ignoreLayout = false;
        this.ChargeViscosityInVehicle.parameterImage.sprite = this._atlas.GetSprite(this.ChargeViscosityInVehicle.parameterValue.MiniIcon + "_icon2");
        this.ChargeViscosityInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
      {
        this.ChargeViscosityInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
        this.ChargeViscosityInVehicle.parameterImage.gameObject.GetComponent<LayoutElement>().ignoreLayout = true;
      }
      // The charge position image is shown or hidden by the flag alone, with no stored value and
      // no sprite assignment.
      if (this.positionChargeVisible)
      {
        this.ChargePositionInVehicle.parameterImage.gameObject.GetComponent<LayoutElement>().ignoreLayout = false;
        this.ChargePositionInVehicle.parameterImage.CrossFadeAlpha(1f, 0.4f, false);
      }
      else
      {
        this.ChargePositionInVehicle.parameterImage.gameObject.GetComponent<LayoutElement>().ignoreLayout = true;
        this.ChargePositionInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      }
      // The three position axes share positionChargeVisible. Each axis also needs its own stored
      // value.
      if (this.LongitudinalChargePositionInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.positionChargeVisible)
      {
        this.LongitudinalChargePositionInVehicle.parameterImage.sprite = this._atlas.GetSprite(this.LongitudinalChargePositionInVehicle.parameterValue.MiniIcon + "_icon2");
        this.LongitudinalChargePositionInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.LongitudinalChargePositionInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.LateralChargePositionInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.positionChargeVisible)
      {
        this.LateralChargePositionInVehicle.parameterImage.sprite = this._atlas.GetSprite(this.LateralChargePositionInVehicle.parameterValue.MiniIcon + "_icon2");
        this.LateralChargePositionInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.LateralChargePositionInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.VerticalChargePositionInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.positionChargeVisible)
      {
        this.VerticalChargePositionInVehicle.parameterImage.sprite = this._atlas.GetSprite(this.VerticalChargePositionInVehicle.parameterValue.MiniIcon + "_icon2");
        this.VerticalChargePositionInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.VerticalChargePositionInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      // Charge level is gated by chargeTypeVisible, the same flag as charge type, not by a flag of
      // its own.
      if (this.ChargeLevelInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.chargeTypeVisible)
      {
        this.ChargeLevelInVehicle.parameterImage.sprite = this._atlas.GetSprite(this.ChargeLevelInVehicle.parameterValue.MiniIcon + "_icon2");
        this.ChargeLevelInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.ChargeLevelInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      // Transmission has no capability flag, so any stored transmission is drawn once the atlas is
      // loaded.
      if (this.TransmissionTypeInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        this.TransmissionTypeInVehicle.parameterImage.sprite = this._atlas.GetSprite(this.TransmissionTypeInVehicle.parameterValue.MiniIcon + "_icon2");
        this.TransmissionTypeInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.TransmissionTypeInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.ChargeTypeInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.chargeTypeVisible)
      {
        this.ChargeTypeInVehicle.parameterImage.sprite = this._atlas.GetSprite(this.ChargeTypeInVehicle.parameterValue.MiniIcon + "_icon2");
        this.ChargeTypeInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.ChargeTypeInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
    }

    /// <summary>
    /// Draws the chains and inclinometer icons and leaves the footer unchanged. When a stored
    /// value's sprite is missing from the atlas, the icon is dimmed to alpha 0.2 rather than
    /// hidden. Chains also require hasChainsAvailable from the saved weather.
    /// </summary>
    private void ShowPickupVehicleIcon2()
    {
      if (this.ChainsInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.hasChainsAvailable)
      {
        Sprite sprite = this._atlas.GetSprite(this.ChainsInVehicle.parameterValue.MiniIcon + "_icon2");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.ChainsInVehicle.parameterImage.sprite = sprite;
          this.ChainsInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
        }
        else
          this.ChainsInVehicle.parameterImage.CrossFadeAlpha(0.2f, 0.4f, false);
      }
      else
        this.ChainsInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.InclinometerInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        Sprite sprite = this._atlas.GetSprite(this.InclinometerInVehicle.parameterValue.MiniIcon + "_icon2");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.InclinometerInVehicle.parameterImage.sprite = sprite;
          this.InclinometerInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
        }
        else
          this.InclinometerInVehicle.parameterImage.CrossFadeAlpha(0.2f, 0.4f, false);
      }
      else
        this.InclinometerInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
    }

    /// <summary>
    /// Draws the driver-assistance group under the GP_Divfooter3 footer. ABS, ASR and ESP need only
    /// a stored value. Blind spot, parking sensor, speed limiter and cruise speed also need the
    /// vehicle flags. A missing sprite dims the icon to alpha 0.2.
    /// </summary>
    private void ShowAdvancedVehicleIcon2()
    {
      if ((UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        Sprite sprite = this._atlas.GetSprite("GP_Divfooter3");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.FootBackground.sprite = sprite;
          this.FootBackground.CrossFadeAlpha(1f, 0.4f, false);
        }
        else
          this.FootBackground.CrossFadeAlpha(0.0f, 0.4f, false);
      }
      if (this.AbsInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        Sprite sprite = this._atlas.GetSprite(this.AbsInVehicle.parameterValue.MiniIcon + "_icon2");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.AbsInVehicle.parameterImage.sprite = sprite;
          this.AbsInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
        }
        else
          this.AbsInVehicle.parameterImage.CrossFadeAlpha(0.2f, 0.4f, false);
      }
      else
        this.AbsInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.AsrInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        Sprite sprite = this._atlas.GetSprite(this.AsrInVehicle.parameterValue.MiniIcon + "_icon2");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.AsrInVehicle.parameterImage.sprite = sprite;
          this.AsrInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
        }
        else
          this.AsrInVehicle.parameterImage.CrossFadeAlpha(0.2f, 0.4f, false);
      }
      else
        this.AsrInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.EspInVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        Sprite sprite = this._atlas.GetSprite(this.EspInVehicle.parameterValue.MiniIcon + "_icon2");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.EspInVehicle.parameterImage.sprite = sprite;
          this.EspInVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
        }
        else
          this.EspInVehicle.parameterImage.CrossFadeAlpha(0.2f, 0.4f, false);
      }
      else
        this.EspInVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.BlindSpotInAdvVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.blindSpotVisible)
      {
        Sprite sprite = this._atlas.GetSprite(this.BlindSpotInAdvVehicle.parameterValue.MiniIcon + "_icon2");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.BlindSpotInAdvVehicle.parameterImage.sprite = sprite;
          this.BlindSpotInAdvVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
        }
        else
          this.BlindSpotInAdvVehicle.parameterImage.CrossFadeAlpha(0.2f, 0.4f, false);
      }
      else
        this.BlindSpotInAdvVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.ParkingSensorInAdvVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.parkingSensorVisible)
      {
        Sprite sprite = this._atlas.GetSprite(this.ParkingSensorInAdvVehicle.parameterValue.MiniIcon + "_icon2");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.ParkingSensorInAdvVehicle.parameterImage.sprite = sprite;
          this.ParkingSensorInAdvVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
        }
        else
          this.ParkingSensorInAdvVehicle.parameterImage.CrossFadeAlpha(0.2f, 0.4f, false);
      }
      else
        this.ParkingSensorInAdvVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.SpeedLimiterInAdvVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.limiterSpeed)
      {
        Sprite sprite = this._atlas.GetSprite(this.SpeedLimiterInAdvVehicle.parameterValue.MiniIcon + "_icon2");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.SpeedLimiterInAdvVehicle.parameterImage.sprite = sprite;
          this.SpeedLimiterInAdvVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
        }
        else
          this.SpeedLimiterInAdvVehicle.parameterImage.CrossFadeAlpha(0.2f, 0.4f, false);
      }
      else
        this.SpeedLimiterInAdvVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.CruiseSpeedInAdvVehicle.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.cruiseSpeedVisible)
      {
        Sprite sprite = this._atlas.GetSprite(this.CruiseSpeedInAdvVehicle.parameterValue.MiniIcon + "_icon2");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.CruiseSpeedInAdvVehicle.parameterImage.sprite = sprite;
          this.CruiseSpeedInAdvVehicle.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
          // The return only leaves the method early; this is the last block, so nothing is
          // skipped.
          return;
        }
        this.CruiseSpeedInAdvVehicle.parameterImage.CrossFadeAlpha(0.2f, 0.4f, false);
      }
      else
        this.CruiseSpeedInAdvVehicle.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
    }

    /// <summary>
    /// Draws the spawn point and session time icons under the GP_Divfooter1 footer. Each icon is
    /// shown only when its value is stored and the atlas is loaded.
    /// </summary>
    private void ShowSceneIcon2()
    {
      if ((UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        Sprite sprite = this._atlas.GetSprite("GP_Divfooter1");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.FootBackground.sprite = sprite;
          this.FootBackground.CrossFadeAlpha(1f, 0.4f, false);
        }
        else
          this.FootBackground.CrossFadeAlpha(0.0f, 0.4f, false);
      }
      if (this.SpawnPointInScene.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        this.SpawnPointInScene.parameterImage.sprite = this._atlas.GetSprite(this.SpawnPointInScene.parameterValue.MiniIcon + "_icon2");
        this.SpawnPointInScene.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.SpawnPointInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.TimeInScene.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        this.TimeInScene.parameterImage.sprite = this._atlas.GetSprite(this.TimeInScene.parameterValue.MiniIcon + "_icon2");
        this.TimeInScene.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.TimeInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
    }

    /// <summary>
    /// Uses the same GP_Divfooter1 footer as the scene and ambient groups, then draws the
    /// breathalyzer and tiredness icons from their stored values.
    /// </summary>
    private void ShowUserCategoryImages()
    {
      if ((UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        Sprite sprite = this._atlas.GetSprite("GP_Divfooter1");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.FootBackground.sprite = sprite;
          this.FootBackground.CrossFadeAlpha(1f, 0.4f, false);
        }
        else
          this.FootBackground.CrossFadeAlpha(0.0f, 0.4f, false);
      }
      if (this.BreathalyzerInUser.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        this.BreathalyzerInUser.parameterImage.sprite = this._atlas.GetSprite(this.BreathalyzerInUser.parameterValue.MiniIcon + "_icon2");
        this.BreathalyzerInUser.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.BreathalyzerInUser.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.TirednessInUser.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        this.TirednessInUser.parameterImage.sprite = this._atlas.GetSprite(this.TirednessInUser.parameterValue.MiniIcon + "_icon2");
        this.TirednessInUser.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.TirednessInUser.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
    }

    /// <summary>
    /// Draws the ambient group under the GP_Divfooter1 footer: weather, day time, wind, snow and
    /// traffic. Snow and traffic also depend on flags set elsewhere, from the vehicle and from the
    /// scenario.
    /// </summary>
    private void ShowAmbientIcon2()
    {
      if ((UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        Sprite sprite = this._atlas.GetSprite("GP_Divfooter1");
        if (ObjectUtil.IsNotNull((UnityEngine.Object) sprite))
        {
          this.FootBackground.sprite = sprite;
          this.FootBackground.CrossFadeAlpha(1f, 0.4f, false);
        }
        else
          this.FootBackground.CrossFadeAlpha(0.0f, 0.4f, false);
      }
      if (this.WeatherInScene.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        // A weather that supports intensity gets a combined sprite name. For example, weather "A"
        // and intensity "B" give "AB_icon2"; without an intensity, the name is "A_icon2".
        if (this.WeatherIntensityInScene.parameterValue != null && this.WeatherInScene.parameterValue.HasIntensity.Equals("1"))
          this.WeatherInScene.parameterImage.sprite = this._atlas.GetSprite(this.WeatherInScene.parameterValue.MiniIcon + this.WeatherIntensityInScene.parameterValue.MiniIcon + "_icon2");
        else
          this.WeatherInScene.parameterImage.sprite = this._atlas.GetSprite(this.WeatherInScene.parameterValue.MiniIcon + "_icon2");
        this.WeatherInScene.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.WeatherInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.DayTimeInScene.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        this.DayTimeInScene.parameterImage.sprite = this._atlas.GetSprite(this.DayTimeInScene.parameterValue.MiniIcon + "_icon2");
        this.DayTimeInScene.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.DayTimeInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.WindIntensityInScene.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        this.WindIntensityInScene.parameterImage.sprite = this._atlas.GetSprite(this.WindIntensityInScene.parameterValue.MiniIcon + "_icon2");
        this.WindIntensityInScene.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.WindIntensityInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      if (this.WindDirectionInScene.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null)
      {
        this.WindDirectionInScene.parameterImage.sprite = this._atlas.GetSprite(this.WindDirectionInScene.parameterValue.MiniIcon + "_icon2");
        this.WindDirectionInScene.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
        this.WindDirectionInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      // Snow requires the vehicle's snow flag. Unlike the other icons, its GameObject is also
      // activated or deactivated, so it takes no space while hidden.
      if (this.SnowThicknessInScene.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.snowThickness)
      {
        this.SnowThicknessInScene.parameterImage.sprite = this._atlas.GetSprite(this.SnowThicknessInScene.parameterValue.MiniIcon + "_icon2");
        this.SnowThicknessInScene.parameterImage.gameObject.SetActive(true);
        this.SnowThicknessInScene.parameterImage.CrossFadeAlpha(1f, 0.4f, false);
      }
      else if (ObjectUtil.IsNotNull((UnityEngine.Object) this.SnowThicknessInScene.parameterImage))
      {
        this.SnowThicknessInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
        this.SnowThicknessInScene.parameterImage.gameObject.SetActive(false);
      }
      if (this.TrafficIntensityInScene.parameterValue != null && (UnityEngine.Object) this._atlas != (UnityEngine.Object) null && this.hasTraffic)
      {
        this.TrafficIntensityInScene.parameterImage.sprite = this._atlas.GetSprite(this.TrafficIntensityInScene.parameterValue.MiniIcon + "_icon2");
        this.TrafficIntensityInScene.parameterImage.CrossFadeAlpha(1f, 1.8f, false);
      }
      else
      {
        // When traffic is hidden, the stored traffic value's MiniIcon is overwritten with
        // "GP_Traffic00". A later draw of that same stored value uses this name until a new
        // traffic value is saved.
        if (ObjectUtil.IsNotNull(this.TrafficIntensityInScene.parameterValue))
          this.TrafficIntensityInScene.parameterValue.MiniIcon = "GP_Traffic00";
        this.TrafficIntensityInScene.parameterImage.CrossFadeAlpha(0.0f, 0.4f, false);
      }
    }

    /// <summary>
    /// Sets the header from the parameter title. It fills rows from the scene or vehicle
    /// AdditionalInfo: row i shows entry i's localized key, and its value when that is non-null,
    /// both in upper case. Rows past the entries are cleared. For example, four label rows with two
    /// entries fill rows 0 and 1 and clear rows 2 and 3.
    /// </summary>
    private void RefreshParameterInformation(ExerciseParamValue paramValue, ExerciseParamValue currentVehicleOrScene)
    {
      this.DescriptionRowHeaderLabel.text = Localization.Get(paramValue.Title).ToUpper();
      for (int index = 0; index < this.DescriptionsRowLabel.Length; ++index)
      {
        if (currentVehicleOrScene.AdditionalInfo.Length > index)
        {
          // An entry with a null key leaves its row exactly as the previous refresh left it.
          if (ObjectUtil.IsNotNull(currentVehicleOrScene.AdditionalInfo[index].key))
          {
            this.DescriptionsRowLabel[index].text = Localization.Get(currentVehicleOrScene.AdditionalInfo[index].key).ToUpper();
            if (index < this.DescriptionsRowText.Length && currentVehicleOrScene.AdditionalInfo[index].value != null)
              this.DescriptionsRowText[index].text = Localization.Get(currentVehicleOrScene.AdditionalInfo[index].value).ToUpper();
          }
        }
        else
        {
          // This branch indexes DescriptionsRowText without a bound check, so that array must be
          // at least as long as the label array whenever there are fewer entries than rows.
          this.DescriptionsRowLabel[index].text = string.Empty;
          this.DescriptionsRowText[index].text = string.Empty;
        }
      }
    }

    /// <summary>
    /// Ready callback for the vehicles and scenes atlas. It stores the atlas, draws any value
    /// LoadCurrentIcon parked, and clears the parked value so it is drawn only once.
    /// </summary>
    private void HandleOnAtlasReady(UnityEngine.Object _atlas)
    {
      this._vehiclesScenesAtlas = (Atlas) _atlas;
      if (this.loadParamSprite == null)
        return;
      this.LoadCurrentIcon(this.ParamSprite, this.loadParamSprite);
      this.loadParamSprite = null;
    }

    /// <summary>
    /// Only positionChargeVisible is reset here. The other capability flags keep whatever the last
    /// saved vehicle set.
    /// </summary>
    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
      base.InitializeComponent(screen, descriptor);
      this.positionChargeVisible = false;
    }

        /// <summary>
        /// Ignores screenData. The panel's content changes only through the event handlers.
        /// </summary>
        public override void ShowComponent(object screenData)
        {

        }

    /// <summary>
    /// Subscribes again after OnDisable removed the handlers. Before injection _eventHub is null,
    /// so this does nothing and PostInject subscribes instead.
    /// </summary>
    private void OnEnable()
    {
      if (this._eventHub != null && !this.subscribed)
        this.Subscribe();
    }

    /// <summary>
    /// Registers the four handlers and records their handles for OnDisable. Setting the flag stops
    /// OnEnable from registering them a second time.
    /// </summary>
    private void Subscribe()
    {
      this.paramValueSubscription = this._eventHub.Subscribe<ExerciseParam>(new Action<ExerciseParam>(this.OnParamChange));
      this.subsParamValueSubscription = this._eventHub.Subscribe<ExerciseParamValue>(new Action<ExerciseParamValue>(this.OnParamValueChange));
      this.paramOptionValueSubscription = this._eventHub.Subscribe<RefreshParamValues>(new Action<RefreshParamValues>(this.OnParamValueRefresh));
      this.controlButtonsSubscription = this._eventHub.Subscribe<ButtonDescriptionInfo>(new Action<ButtonDescriptionInfo>(this.OnControlButtonChange));
      this.subscribed = true;
    }

    /// <summary>
    /// Removes all four handlers so a disabled panel ignores events, and clears the flag so
    /// OnEnable subscribes again. It dereferences _eventHub, so injection must have happened before
    /// the first disable.
    /// </summary>
    private void OnDisable()
    {
      this.subscribed = false;
      this._eventHub.UnSubscribe<ExerciseParam>(this.paramValueSubscription);
      this._eventHub.UnSubscribe<ExerciseParamValue>(this.subsParamValueSubscription);
      this._eventHub.UnSubscribe<RefreshParamValues>(this.paramOptionValueSubscription);
      this._eventHub.UnSubscribe<ButtonDescriptionInfo>(this.controlButtonsSubscription);
    }
  }
}
