/*
 * Drives the load panel's fill-rate readout and icons from data-bus values. When the ignition key
 * leaves -1, a coroutine shows every icon with fixed digits for two seconds and then writes the
 * live cargo fill rate. When the key returns to -1, the coroutine is stopped by name and
 * everything is hidden. Bus subscriptions are added in SubscribeToBus and removed in the same set
 * in UnsubscribeToBus.
 */
using UnityEngine;
using System.Collections;

namespace TellaDor.HUD {
  public class EX5500LoadHandler : TruckPanelHandler {

    private HDES_EX5500_Load _descLoad;

    /// <summary>
    /// Holds the last ignition key value; -1 means key off and any other value means key on, so the
    /// handler starts in the off state.
    /// </summary>
    private int _keyState = -1;

    private bool _isEngineRunning = false;

    private bool _isInitialAnimation = false;

    /// <summary>
    /// _descLoad is read before the base initialization so it is ready for any overridden member
    /// the base calls from there.
    /// </summary>
    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
      _descLoad = GetComponent<HDES_EX5500_Load>();
      base.InitializeComponent(screen, descriptor);
    }

    protected override void InitDict() {
      base.InitDict();
    }

    protected override void SubscribeToBus() {
      base.SubscribeToBus();
      databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
      databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
      databus.SubscribeOnChangeValue(DataBusKey.CargoFillRate, FillRateUpdateOnPanel);
      databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnDumper, SandUnlodadedUpdateOnPanel);
    }

    protected override void UnsubscribeToBus() {
      base.UnsubscribeToBus();
      databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
      databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
      databus.UnsubscribeOnChangeValue(DataBusKey.CargoFillRate, FillRateUpdateOnPanel);
      databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnDumper, SandUnlodadedUpdateOnPanel);
    }

    protected override void SetInitialValues() {
      base.SetInitialValues();
      // Panel starts with every indicator hidden.
      ForceDisplayIndicators(false);
    }

    /// <summary>
    /// Pushes the current bus values through the same handlers the bus calls, using 0 when a key
    /// has no value yet, so the panel shows real data right after the start animation.
    /// </summary>
    private void DisplayIndicators(bool state) {
      if (_descLoad.fillRate != null)
        FillRateUpdateOnPanel(new DataBusObject(DataBusKey.CargoFillRate, GetValue<float>(DataBusKey.CargoFillRate, 0f)));

      if (_descLoad.unloadedTonOnDumper != null)
        SandUnlodadedUpdateOnPanel(new DataBusObject(DataBusKey.SandUnloadedOnGround, GetValue<float>(DataBusKey.SandUnloadedOnGround, 0f)));
    }

    /// <summary>
    /// Shows or hides every load icon; the fixed digits are written in both cases, so showing the
    /// panel always starts from that text until real values arrive.
    /// </summary>
    private void ForceDisplayIndicators(bool state) {
      if (_descLoad.bucketIcon != null)
        SetActive(_descLoad.bucketIcon, state);

      if (_descLoad.fillRate != null)
        _descLoad.fillRate.text = "888";
      SetActive(_descLoad.fillRate, state);

      if (_descLoad.percentajeSymbol != null)
        SetActive(_descLoad.percentajeSymbol, state);

      if (_descLoad.loadOnDumperIcon != null)
        SetActive(_descLoad.loadOnDumperIcon, state);

      if (_descLoad.unloadedTonOnDumper != null)
        _descLoad.unloadedTonOnDumper.text = "8.888";
      SetActive(_descLoad.unloadedTonOnDumper, state);

      if (_descLoad.tSymbol != null)
        SetActive(_descLoad.tSymbol, state);
    }

    /// <summary>
    /// Only transitions matter: -1 to 1 starts the animation, 1 to 2 just records the new value,
    /// and 2 to -1 hides everything and cancels a running animation.
    /// </summary>
    private void IndicatorsAnimation(DataBusObject dataBusObject) {
      //LLAVE EN ON
      if (_keyState == -1) {
        _keyState = (int)dataBusObject.Value;
        if (_keyState != -1) {

          // Started by method name so the matching StopCoroutine call with the same name can
          // cancel it.
          StartCoroutine("InitialAnimation", 2f);
        }
        //LLAVE EN OFF
      } else if (_keyState != -1) {
        _keyState = (int)dataBusObject.Value;
        if (_keyState == -1) {
          ForceDisplayIndicators(false);
          StopCoroutine("InitialAnimation");
          _isInitialAnimation = false;
        }
      }
    }

    /// <summary>
    /// The flag is true for the whole wait and is cleared on completion or on cancellation.
    /// </summary>
    private IEnumerator InitialAnimation(float seconds) {
      _isInitialAnimation = true;
      ForceDisplayIndicators(true);

      yield return new WaitForSeconds(seconds);
      _isInitialAnimation = false;
      DisplayIndicators(false);
    }

    private void IsEngineRunning(DataBusObject dataBusObject) {
      _isEngineRunning = (bool)dataBusObject.Value;
    }

    /// <summary>
    /// Value is a fraction; 0.756 becomes 75.6 and floors to "75".
    /// </summary>
    private void FillRateUpdateOnPanel(DataBusObject dataBusObject) {
      _descLoad.fillRate.text = Mathf.FloorToInt((float)dataBusObject.Value * 100).ToString();
    }

    private void SandUnlodadedUpdateOnPanel(DataBusObject dataBusObject) {
      
    }
  }
}
