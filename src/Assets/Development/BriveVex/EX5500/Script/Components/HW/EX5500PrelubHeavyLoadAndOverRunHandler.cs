/*
 * Controls the overrun, heavy-load and prelube icons. When the engine starts, prelube is shown and
 * then hidden five seconds later by a delayed coroutine. Overrun follows the idle-mode value,
 * refreshed both on idle-mode changes and on engine-state changes.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;

namespace TellaDor.HUD {
  
  public class EX5500PrelubHeavyLoadAndOverRunHandler : MSPIndicatorsHandler {

    private HDES_EX5500_PrelubHeavyLoadAndOverRun _descIndicators;

    /// <summary>
    /// Cached idle-mode value that drives the overrun icon; it is true when the bus has no value
    /// yet.
    /// </summary>
    private bool _defaultIsIdleMode;

    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
      _descIndicators = GetComponent<HDES_EX5500_PrelubHeavyLoadAndOverRun>();
      base.InitializeComponent(screen, descriptor);
      _defaultIsIdleMode = (bool)new DataBusObject(DataBusKey.IdleMode, GetValue<bool>(DataBusKey.IdleMode, true)).Value;
      ForceDisplayIndicators(false);
    }

    protected override void SubscribeToBus() {
      base.SubscribeToBus();
      databus.SubscribeOnChangeValue(DataBusKey.IdleMode, UpdateIdleMode);
    }

    protected override void UnsubscribeToBus() {
      base.UnsubscribeToBus();
      databus.UnsubscribeOnChangeValue(DataBusKey.IdleMode, UpdateIdleMode);
    }

    /// <summary>
    /// Waits the given seconds, then sets the image's active state; used to hide prelube after the
    /// delay.
    /// </summary>
    private IEnumerator retardedIconSetActive(Image image, float seconds, bool state) {
      yield return new WaitForSeconds(seconds);
      SetActive(image, state);
    }

    protected override void DisplayIndications(bool state) {
      SetActive(_descIndicators.overRun, state);
      SetActive(_descIndicators.heavyLoad, state);
      SetActive(_descIndicators.prelub, state);
    }

    protected override void ForceDisplayIndicators(bool state) {
      SetActive(_descIndicators.overRun, state);
      SetActive(_descIndicators.heavyLoad, state);
      SetActive(_descIndicators.prelub, state);
    }

    /// <summary>
    /// Runs after the base updates _isEngineRunning; stopping the engine does not hide prelube, and
    /// only a start schedules the five-second hide.
    /// </summary>
    protected override void IsEngineRunning(DataBusObject dataBusObject) {
      base.IsEngineRunning(dataBusObject);

      if (_isEngineRunning) {
        SetActive(_descIndicators.prelub, true);
        IEnumerator isEngineRunning = retardedIconSetActive(_descIndicators.prelub, 5f, false);
        StartCoroutine(isEngineRunning);
      }

      SetActive(_descIndicators.overRun, _defaultIsIdleMode);
    }

    private void UpdateIdleMode(DataBusObject dataBusObject) {
      _defaultIsIdleMode = (bool)dataBusObject.Value;
      SetActive(_descIndicators.overRun, _defaultIsIdleMode);
    }
  }
}
