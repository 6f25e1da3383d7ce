/*
 * A menu button that steps through the values of one ConfigurationParam with left and right moves.
 * It shows the localized value as "< value >", writes each selected value into the parent
 * component when the parent implements ICanStoreParameters, and publishes the parameter and value
 * on eventHUB. On select it republishes the value, marked "-1" if it differs from what the parent
 * has stored. On click it runs the parameter's button action, where "0" signals the simulator FSM
 * and closes the application.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GMEvent.Service;
using GMEvent.Service.EventSystem;
using TellaDor.Sounds;
using TellaDor.Configuration;
using TellaDor.Services;
using Zenject;

namespace TellaDor.HUD {

  public class HWID_ConfigurationParameterHSelectionButton : HSelectionButton {

    [Inject]
    protected IContextService _context;

    [Inject]
    private ICoroutineService coroutineService;

    // Factory FSM
    [Inject]
    private ProductFsmFactory playmakerFSMGameObject;

    // Simulator FSM
    private PlayMakerFSM simFSM;

    /// <summary>
    /// Set only by the ParentComponent setter, so it is valid only after a parent is assigned.
    /// </summary>
    protected bool _canStoreParams = false;
    protected ICanStoreParameters _storeParams = null;

    // Nombres/ids de los parametros que debe escuchar este componente para activar el metodo de cambio en los datos a mostrar
    [Tooltip("Nombres/ids de los parametros que debe escuchar este componente para activar el metodo de cambio en los datos a mostrar")]
    public string[] ListenParametersIDs = null;

    private ConfigurationParam currentParameter;
    private ConfigurationParamValue currentParameterValue;
    private int currentParamIndex;

    private AbstractHComponent _ParentComponent = null;
    public override AbstractHComponent ParentComponent {
      get {
        return _ParentComponent;
      }

      // The cast is cached once so the other members only need a null check; a parent without
      // ICanStoreParameters is logged, and values are then shown but never stored.
      set {
        _ParentComponent = value;
        _storeParams = value as ICanStoreParameters;
        _canStoreParams = _storeParams != null;
        if (!_canStoreParams) {
          logger.Log("HWID_ConfigurationParameterHSelectionButton cannot store parameters. Parent component doesn't implement ICanStoreParameters");
        }
      }
    }

    [Inject]
    protected void Initialize() {
      GameObject prefab = playmakerFSMGameObject.CreateSimulatorFsm();
      simFSM = prefab.GetComponent<PlayMakerFSM>();
    }

    /// <summary>
    /// Any type other than ConfigurationParam is logged and ignored. A new parameter always starts
    /// at its first value.
    /// </summary>
    public override void ApplyData(object data) {
      ConfigurationParam param = data as ConfigurationParam;
      if (param == null) {
        logger.LogError(logTag, "Component HWID_ConfigurationParameterHSelectionButton doesn't support data type [" + (data == null ? "null" : data.GetType().ToString()) +"]");
        return;
      }
      currentParamIndex = 0;
      SetValues(param);
    }
		
		/// <summary>
		/// Expects SetValues to have run, because currentParameter is published before any check.
		/// When the stored value differs from the shown one, the value object is published with
		/// Value "-1" and then restored, so the button still shows and stores its own value.
		/// </summary>
		public override void ProcessOnSelect() {
      eventHUB.Publish(currentParameter);
      if (_storeParams != null && _storeParams.GetParameter(currentParameter.key) != null && currentParameter.Values != null && currentParameter.Values.Length > 0) {
        if (_storeParams.GetParameter(currentParameter.key).Equals(currentParameterValue.Value)) {
          eventHUB.Publish(currentParameterValue);
        } else {
          var shownValue = currentParameterValue.Value;
          currentParameterValue.Value = "-1"; 
          eventHUB.Publish(currentParameterValue);
          currentParameterValue.Value = shownValue;
        }

      }
    }

    /// <summary>
    /// Only action "0" is handled; other or empty actions do nothing. Exit is sent to the simulator
    /// FSM before the application is closed.
    /// </summary>
    public override void ProcessOnClick() {
      if (currentParameter.ButtonAction != null && !currentParameter.ButtonAction.Equals(string.Empty)) {
        switch(currentParameter.ButtonAction) {
          case "0":
            // Close TellaDor                        
            if (ObjectUtil.IsNotNull(simFSM)) {
              simFSM.SendEvent("Exit");
            }
            AppQuit.CloseApp(coroutineService, AppQuit.AppRoot(), currentParameter.Path, currentParameter.Argument);
          break;
        }
      }
		}

    /// <summary>
    /// The GameObject is renamed after the localized title. With no values, no value is selected
    /// and currentParameterValue keeps its previous object.
    /// </summary>
    protected void SetValues(ConfigurationParam td) {
      currentParameter = td;
      eventHUB.Publish(currentParameter);
      ButtonTitle.text = _localization.Get(currentParameter.Title);
      this.gameObject.name = "Param_" + ButtonTitle.text;
      if (currentParameter.Values != null && currentParameter.Values.Length > 0) {
        currentParameterValue = td.Values[currentParamIndex];
        SetCurrentParamValue(currentParameterValue);
      }
    }

    /// <summary>
    /// A null value, which Next and Previous return for an empty list, is ignored.
    /// currentParameterValue is replaced only when a store exists.
    /// </summary>
    private void SetCurrentParamValue(ConfigurationParamValue currentTP) {
      if (currentTP != null) {
        SelectionValueLabel.text = "< " + _localization.Get(currentTP.ShowValueAs) + " >";
        if (_storeParams != null) {
          _storeParams.StoreParameter(currentParameter.key, currentTP.Value);
          currentParameterValue = currentTP;
        }
        eventHUB.Publish(currentTP);
      }
    }

    /// <summary>
    /// Only horizontal moves change the value; up and down are ignored here.
    /// </summary>
    public override void OnMove(AxisEventData eventData) {      
      switch(eventData.moveDir) {
        case MoveDirection.Left:
          LeftArrowClick();
          break;

        case MoveDirection.Right:
          RightArrowClick();
          break;
      }
    }
		
    /// <summary>
    /// Wraps forward: with 3 values, index 2 goes to 0.
    /// </summary>
    private ConfigurationParamValue NextTeachingPlan() {
      if (currentParameter.Values.Length > 0) {
        currentParamIndex = (currentParamIndex + 1) % currentParameter.Values.Length;
        return currentParameter.Values[currentParamIndex];
      } else {
        return null;
      }
    }

    private ConfigurationParamValue PreviousTeachingPlan() {
      if (currentParameter.Values.Length > 0) {
        // Length is added before the modulo because C# % keeps a negative sign: index 0 with 3
        // values gives (0 - 1 + 3) % 3 = 2.
        currentParamIndex = (currentParamIndex - 1 + currentParameter.Values.Length) % currentParameter.Values.Length;
        return currentParameter.Values[currentParamIndex];
      } else {
        return null;
      }
    }

    /// <summary>
    /// Ignored while the component is disabled or its GameObject is inactive.
    /// </summary>
    public virtual void LeftArrowClick() {
			if (enabled && HUDTools.GetActive(gameObject)) {
        SetCurrentParamValue(PreviousTeachingPlan());
      }
    }

    public virtual void RightArrowClick() {
      if (enabled && HUDTools.GetActive(gameObject)) {
        SetCurrentParamValue(NextTeachingPlan());
      }
    }

    /// <summary>
    /// Data changes are not applied after the first ApplyData.
    /// </summary>
    public override void RefreshData(object data) { }
  }
}
