/*
 * Animates the fuel and engine-temperature needles of a truck panel. Ignition-key and
 * engine-running bus events record the key state and the engine flag, and per-frame coroutines
 * then sweep the needles toward values read from the bus. Fill-rate and temperature updates move
 * the needles only while the engine runs with the key at 0 or above. Key state -1, which is also
 * the start state, sends both needles back toward zero. A hud flag chooses the bounded or the raw
 * sweep for the fuel needle; the temperature needle always uses the bounded one.
 */
using TellaDor.Services;
using System.Collections.Generic;
using UnityEngine;
using Math = System.Math;

namespace TellaDor.HUD
{
	public class TPGasolineHandler : TruckPanelHandler
	{
		private bool _isEngineRunning = false;
		/// <summary>
		/// Stays -1 until the first ignition-key event; values of 0 or above allow needle updates.
		/// </summary>
		private int _keyState = -1;
		private HDES_TP_Gasoline _descGasoline;

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descGasoline = base.GetComponent<HDES_TP_Gasoline>();

			base.InitializeComponent(screen, descriptor);

			InitialState();
		}

		private void InitialState()
		{
			if (ObjectUtil.IsNotNull(_descGasoline.FuelNeedle.Pivot))
			{
				if (hpo.StaticInfo.HudData.keepGasolineAngleInBounds)
				{
					coroutineService.StartCoroutine(this, SimulatedRotation(_descGasoline.FuelNeedle, () => 0f));
				}
				else
				{
					coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descGasoline.FuelNeedle, () => 0f));
				}
			}

			if (ObjectUtil.IsNotNull(_descGasoline.EngineTemperatureNeedle.Pivot))
			{
				coroutineService.StartCoroutine(this, SimulatedRotation(_descGasoline.EngineTemperatureNeedle, () => 0f));
			}
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();

			// This EngineRunning handler shares its name with the needle coroutine but takes a bus
			// object.
			databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, SimulatedRotation);
			databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			databus.SubscribeOnChangeValue(DataBusKey.EngineTemperature, RefreshEngineTemperature);
			databus.SubscribeOnChangeValue(DataBusKey.FillRate, RefreshFillRate);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();

			databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, SimulatedRotation);
			databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			databus.UnsubscribeOnChangeValue(DataBusKey.EngineTemperature, RefreshEngineTemperature);
			databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, RefreshFillRate);
		}

		private void RefreshFillRate(DataBusObject obj)
		{
			if (ObjectUtil.IsNull(_descGasoline.FuelNeedle.Pivot))
			{
				return;
			}

			// Each update starts another coroutine and stops none of the earlier ones. The value
			// is passed as a delegate, so each running sweep re-reads the latest bus value every
			// frame.
			if (_isEngineRunning && _keyState >= 0)
			{
				if (hpo.StaticInfo.HudData.keepGasolineAngleInBounds)
				{
					coroutineService.StartCoroutine(this, SimulatedRotation(_descGasoline.FuelNeedle, () => (NeedleValueFor(DataBusKey.FillRate))));
				}
				else
				{
					coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descGasoline.FuelNeedle, () => (NeedleValueFor(DataBusKey.FillRate))));
				}

			}
		}

		private void RefreshEngineTemperature(DataBusObject obj)
		{
			if (ObjectUtil.IsNull(_descGasoline.EngineTemperatureNeedle.Pivot))
			{
				return;
			}

			if (_isEngineRunning && _keyState >= 0)
			{
				coroutineService.StartCoroutine(this, SimulatedRotation(_descGasoline.EngineTemperatureNeedle, () => (NeedleValueFor(DataBusKey.EngineTemperature))));
			}
		}

		private void IndicatorsAnimation(DataBusObject dataBusObject)
		{
			_keyState = (int)dataBusObject.Value;
			if (_keyState >= 0)
			{
				if (ObjectUtil.IsNotNull(_descGasoline.FuelNeedle.Pivot))
				{
					if (hpo.StaticInfo.HudData.keepGasolineAngleInBounds)
					{
						coroutineService.StartCoroutine(this, SimulatedRotation(_descGasoline.FuelNeedle, () => (NeedleValueFor(DataBusKey.FillRate))));
					}
					else
					{
						coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descGasoline.FuelNeedle, () => (NeedleValueFor(DataBusKey.FillRate))));
					}

				}

				if (ObjectUtil.IsNotNull(_descGasoline.EngineTemperatureNeedle.Pivot))
				{
					coroutineService.StartCoroutine(this, SimulatedRotation(_descGasoline.EngineTemperatureNeedle, () => (NeedleValueFor(DataBusKey.EngineTemperature))));

				}
			}
			else if (_keyState == -1)
			{
				// A key back at -1 returns both needles toward zero, as at start-up.
				InitialState();
			}
		}

		private void SimulatedRotation(DataBusObject dataBusObject)
		{

			_isEngineRunning = (bool)dataBusObject.Value;

			if (_isEngineRunning)
			{
				// When the engine starts, this replays the key handler with the current key
				// position (0 if the bus has none) so the needles move to live values. Stopping
				// the engine only clears the flag and leaves the needles where they are.
				IndicatorsAnimation(new DataBusObject(DataBusKey.IgnitionKey, this.GetValue(DataBusKey.IgnitionKey, 0)));
			}
		}

		/// <summary>
		/// Sweeps from the pivot's raw z angle and never passes the start, the destination or any
		/// step through KeepAngleInBounds.
		/// </summary>
		private System.Collections.Generic.IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle, System.Func<float> value)
		{
			float currentValue = needle.Pivot.localEulerAngles.z;
			float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));

			// The destination is recomputed every frame from the delegate, so a sweep follows a
			// changing value; it ends once the needle is within 0.1 of the destination.
			while (Math.Abs(destinationValue - currentValue) > 0.1f)
			{
				destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));

				yield return CoroutineUtils.WaitForTheNextFrame();
				// Lerp with t = _needleVelocity * Time.deltaTime covers a fixed share of the
				// remaining gap each frame. From 0 toward 90 with t = 0.1, the needle goes to 9,
				// then 17.1, slowing as it nears the target.
				currentValue = Mathf.Lerp(currentValue, destinationValue, _needleVelocity * Time.deltaTime);
				SetRotation(needle.Pivot, currentValue);
			}
		}

		private System.Collections.Generic.IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, System.Func<float> value)
		{
			// The same sweep as the reverse variant, except that the start, the destination and
			// each step go through KeepAngleInBounds.
			float currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
			float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));

			while (Math.Abs(destinationValue - currentValue) > 0.1f)
			{
				destinationValue = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, value)));
				yield return CoroutineUtils.WaitForTheNextFrame();
				currentValue = KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, _needleVelocity * Time.deltaTime));
				SetRotation(needle.Pivot, currentValue);
			}
		}
	}
}
