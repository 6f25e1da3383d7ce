/*
 * Animates four dashboard gauges, each with an ON and an OFF needle image, on a shared pivot
 * setup. Needles rest at their minimum rotation after initialization, then ease toward simulated
 * values from the base class or back to minimum, depending on ignition key and engine state. Each
 * movement runs as its own coroutine, kept in a list so a new state can stop the previous ones
 * first. Breakdown messages override single needles, forcing them to full scale or zero and back
 * to the simulated value when the breakdown clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TellaDor.HUD {
  public class EX5500NeedleHandler : MSPIndicatorsHandler {

    private HDES_EX5500_Needles _descIndicators;

    /// <summary>
    /// Every enumerator started by RegisterNeedle or MoveNeedleToValue is added here so
    /// StopNeedleCoroutines can cancel it.
    /// </summary>
    private List<IEnumerator> NeedleCoroutines = new List<IEnumerator>();

    private float _coolLiqNeedleSpeed;
    private float _oilPressureNeedleSpeed;
    private float _oilTemperatureNeedleSpeed;
    private float _fakeOilHydraPressureSpeed;

    /// <summary>
    /// Each needle gets its own speed factor between 0.85 and 1, so the four gauges do not move in
    /// lockstep.
    /// </summary>
    public override void Awake() {
      _coolLiqNeedleSpeed = Random.Range(0.85f, 1f);
      _oilPressureNeedleSpeed = Random.Range(0.85f, 1f);
      _oilTemperatureNeedleSpeed = Random.Range(0.85f, 1f);
      _fakeOilHydraPressureSpeed = Random.Range(0.85f, 1f);
    }

    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
      _descIndicators = GetComponent<HDES_EX5500_Needles>();
      base.InitializeComponent(screen, descriptor);

      SetRotation(_descIndicators.coolingLiqNeedleON.Pivot, _descIndicators.coolingLiqNeedleON.MinValueRotation);
      SetRotation(_descIndicators.oilPressureNeedleON.Pivot, _descIndicators.oilPressureNeedleON.MinValueRotation);
      SetRotation(_descIndicators.oilTempNeedleON.Pivot, _descIndicators.oilTempNeedleON.MinValueRotation);
      SetRotation(_descIndicators.oilHydraPressureNeeldleON.Pivot, _descIndicators.oilHydraPressureNeeldleON.MinValueRotation);

      SetRotation(_descIndicators.coolingLiqNeedleOFF.Pivot, _descIndicators.coolingLiqNeedleOFF.MinValueRotation);
      SetRotation(_descIndicators.oilPressureNeedleOFF.Pivot, _descIndicators.oilPressureNeedleOFF.MinValueRotation);
      SetRotation(_descIndicators.oilTempNeedleOFF.Pivot, _descIndicators.oilTempNeedleOFF.MinValueRotation);
      SetRotation(_descIndicators.oilHydraPressureNeeldleOFF.Pivot, _descIndicators.oilHydraPressureNeeldleOFF.MinValueRotation);

      ForceDisplayIndicators(false);
    }

    /// <summary>
    /// Breakdown uses an on-write subscription, so each write is handled even when the value is
    /// unchanged.
    /// </summary>
    protected override void SubscribeToBus() {
      base.SubscribeToBus();
      databus.SubscribeOnChangeValue(DataBusKey.FillRate, NeedlesAnimation);
      databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
    }

    protected override void UnsubscribeToBus() {
      base.UnsubscribeToBus();
      databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, NeedlesAnimation);
      databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
    }

    /// <summary>
    /// true shows the OFF images and hides the ON images; false does the opposite.
    /// </summary>
    protected override void DisplayIndications(bool state) {
      SetActive(_descIndicators.coolingLiqNeedleImageON, !state);
      SetActive(_descIndicators.oilPressureNeedleImageON, !state);
      SetActive(_descIndicators.oilTempNeedleImageON, !state);
      SetActive(_descIndicators.oilHydraPressureNeeldleImageON, !state);

      SetActive(_descIndicators.coolingLiqNeedleImageOFF, state);
      SetActive(_descIndicators.oilPressureNeedleImageOFF, state);
      SetActive(_descIndicators.oilTempNeedleImageOFF, state);
      SetActive(_descIndicators.oilHydraPressureNeeldleImageOFF, state);
    }

    /// <summary>
    /// The image state is inverted, so true shows the ON needles and eases them to the simulated
    /// values, and false eases them back to each needle's minimum.
    /// </summary>
    protected override void ForceDisplayIndicators(bool state) {
      DisplayIndications(!state);
      if (state) {
        StopNeedleCoroutines();
        RegisterNeedle(_descIndicators.coolingLiqNeedleON, () => { return _fakeCoolingLiquidTemperature; }, _coolLiqNeedleSpeed);
        RegisterNeedle(_descIndicators.oilPressureNeedleON, () => { return _fakeOilPressure; }, _oilPressureNeedleSpeed);
        RegisterNeedle(_descIndicators.oilTempNeedleON, () => { return _fakeOilTempereature; }, _oilTemperatureNeedleSpeed);
        RegisterNeedle(_descIndicators.oilHydraPressureNeeldleON, () => { return _fakeOilHydraPressure; }, _fakeOilHydraPressureSpeed);
      } else {
        StopNeedleCoroutines();
        MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => { return _descIndicators.coolingLiqNeedleON.MinValue; }, _coolLiqNeedleSpeed);
        MoveNeedleToValue(_descIndicators.oilPressureNeedleON, () => { return _descIndicators.oilPressureNeedleON.MinValue; }, _oilPressureNeedleSpeed);
        MoveNeedleToValue(_descIndicators.oilTempNeedleON, () => { return _descIndicators.oilTempNeedleON.MinValue; }, _oilTemperatureNeedleSpeed);
        MoveNeedleToValue(_descIndicators.oilHydraPressureNeeldleON, () => { return _descIndicators.oilHydraPressureNeeldleON.MinValue; }, _fakeOilHydraPressureSpeed);
      }
    }

    /// <summary>
    /// Only two cases act: key 0 with the engine stopped drives needles to the simulated values,
    /// and key -1 returns them to minimum. Any other combination leaves running coroutines alone.
    /// _keyState and _isEngineRunning come from the base class.
    /// </summary>
    private void NeedlesAnimation(DataBusObject dataBusObject) {
      if (_keyState == 0 && !_isEngineRunning) {
        StopNeedleCoroutines();
        RegisterNeedle(_descIndicators.coolingLiqNeedleON, () => { return _fakeCoolingLiquidTemperature; }, _coolLiqNeedleSpeed);
        RegisterNeedle(_descIndicators.oilPressureNeedleON, () => { return _fakeOilPressure; }, _oilPressureNeedleSpeed);
        RegisterNeedle(_descIndicators.oilTempNeedleON, () => { return _fakeOilTempereature; }, _oilTemperatureNeedleSpeed);
        RegisterNeedle(_descIndicators.oilHydraPressureNeeldleON, () => { return _fakeOilHydraPressure; }, _fakeOilHydraPressureSpeed);
        //IMPORTANT! _isEngineRunning SHOULD BE FALSE, BECAUSE THE EngineRunning DATABUS VALUE IS UPDATED BEFORE THE CurrentState DATABUS VALUE
      } else if (_keyState == -1) {
        StopNeedleCoroutines();
        MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => { return _descIndicators.coolingLiqNeedleON.MinValue; }, _coolLiqNeedleSpeed);
        MoveNeedleToValue(_descIndicators.oilPressureNeedleON, () => { return _descIndicators.oilPressureNeedleON.MinValue; }, _oilPressureNeedleSpeed);
        MoveNeedleToValue(_descIndicators.oilTempNeedleON, () => { return _descIndicators.oilTempNeedleON.MinValue; }, _oilTemperatureNeedleSpeed);
        MoveNeedleToValue(_descIndicators.oilHydraPressureNeeldleON, () => { return _descIndicators.oilHydraPressureNeeldleON.MinValue; }, _fakeOilHydraPressureSpeed);
      }
    }

    /// <summary>
    /// Creates the easing enumerator, records it for later cancellation, then starts it.
    /// </summary>
    private void RegisterNeedle(AbstractHComponentDescriptor.Needle needle, System.Func<float> needleValue, float needleSpeed) {
      var coroutine = SmoothRotationToValue(needle, needleValue, needleSpeed);
      NeedleCoroutines.Add(coroutine);
      StartCoroutine(coroutine);
    }

    /// <summary>
    /// Same steps as RegisterNeedle; used for moves to a fixed or minimum target.
    /// </summary>
    private void MoveNeedleToValue(AbstractHComponentDescriptor.Needle needle, System.Func<float> needleValue, float needleSpeed) {
      var coroutine = SmoothRotationToValue(needle, needleValue, needleSpeed);
      NeedleCoroutines.Add(coroutine);
      StartCoroutine(coroutine);
    }

    private void StopNeedleCoroutines() {
      foreach (IEnumerator coroutine in NeedleCoroutines) {
        StopCoroutine(coroutine);
      }
    }

    /// <summary>
    /// Stops every coroutine on this behaviour when the object is destroyed, including ones outside
    /// the list.
    /// </summary>
    private void OnDestroy() {
      StopAllCoroutines();
    }

    /// <summary>
    /// Eases the pivot's z angle toward the rotation of needleValue(). The target is re-read every
    /// frame, so a changing value keeps the needle tracking it. Each frame moves a fraction
    /// _needleVelocity * deltaTime * needleSpeed of the remaining gap; with a fraction of 0.05 and
    /// a gap of 100 degrees, the needle moves 5, then 4.75. The loop ends once the gap is within
    /// 0.1 degree, snapping exactly to the target.
    /// </summary>
    protected IEnumerator SmoothRotationToValue(AbstractHComponentDescriptor.Needle needle, System.Func<float> needleValue, float needleSpeed) {
      float currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
      float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));

      // Exit test uses the values from the previous frame; a target that is already reached never
      // starts the loop.
      while (System.Math.Abs(destinationValue - currentValue) > 0.1f) {
        destinationValue = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, needleValue)));

        yield return null;

        if (System.Math.Abs(destinationValue - currentValue) < 0.1f) {
          SetRotation(needle.Pivot, destinationValue);
        } else {
          currentValue = KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, _needleVelocity * Time.deltaTime * needleSpeed));
          SetRotation(needle.Pivot, currentValue);
        }
      }
    }

    /// <summary>
    /// Ignores values that are not Breakdown objects. High-temperature faults push a needle to 1,
    /// missing-feedback and low-pressure faults push it to 0, and clearing any of them returns it
    /// to the simulated value. The hydraulic oil temperature fault drives the hydraulic pressure
    /// needle.
    /// </summary>
    private void OnVehicleBreakdown(DataBusObject dataBusObject) {
      if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown) {
        bool isActive = ((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).IsBrokenDown;
        if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighCoolingLiquidTemperature) {
          if (isActive) { MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => { return 1f; }, _coolLiqNeedleSpeed); }
          if (!isActive) { MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => { return _fakeCoolingLiquidTemperature; }, _coolLiqNeedleSpeed); }
        }
        if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.MissingCoolingLiquidTemperatureFeedback) {
          if (isActive) { MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => { return 0f; }, _coolLiqNeedleSpeed); }
          if (!isActive) { MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => { return _fakeCoolingLiquidTemperature; }, _coolLiqNeedleSpeed); }
        }
        if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.LowMotorOilPreassure) {
          if (isActive) { MoveNeedleToValue(_descIndicators.oilPressureNeedleON, () => { return 0f; }, _oilPressureNeedleSpeed); }
          if (!isActive) { MoveNeedleToValue(_descIndicators.oilPressureNeedleON, () => { return _fakeOilPressure; }, _oilPressureNeedleSpeed); }
        }
        if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighMotorOilTemperature) {
          if (isActive) { MoveNeedleToValue(_descIndicators.oilTempNeedleON, () => { return 1f; }, _oilTemperatureNeedleSpeed); }
          if (!isActive) { MoveNeedleToValue(_descIndicators.oilTempNeedleON, () => { return _fakeOilTempereature; }, _oilTemperatureNeedleSpeed); }
        }
        if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighHydraulicOilTemperature)
        {
          if (isActive) { MoveNeedleToValue(_descIndicators.oilHydraPressureNeeldleON, () => { return 1f; }, _fakeOilHydraPressureSpeed); }
          if (!isActive) { MoveNeedleToValue(_descIndicators.oilHydraPressureNeeldleON, () => { return _fakeOilHydraPressure; }, _fakeOilHydraPressureSpeed); }
        }
      }
    }
  }
}
