/*
 * Drives the EH5000 gauge sliders for coolant temperature, oil pressure and oil temperature from
 * simulated targets rather than bus readings. Each target sits near 0.5, and Update eases its
 * slider toward it every frame. A breakdown write moves a target to 1 or 0, and a repair returns
 * it to 0.5–0.6. The fuel slider eases toward the FillRate bus value. Easing runs only when the
 * inherited key state is not -1 and the lamp test is not running.
 */
using UnityEngine;
using UnityEngine.UI;
using VehiclePhysics.UI;

namespace TellaDor.HUD
{

	public class EH5000IndicatorsHandler : MSPIndicatorsHandler
	{
		protected HDES_EH5000_Indicators _descIndicators;

		/// <summary>
		/// Slider targets. Awake draws them in 0.5–0.6 and InitializeComponent in 0.4–0.6;
		/// whichever runs last sets the starting value.
		/// </summary>
		private float _fakeCoolingLiquidTemperature;
		private float _fakeOilPressure;
		private float _fakeOilTempereature;

		/// <summary>
		/// Easing speeds drawn per gauge in 0.85–1, so the three needles settle at slightly
		/// different paces.
		/// </summary>
		private float _waterSliderIncreasingRate = 0;
		private float _oilPressureSliderIncreasingRate = 0;
		private float _oilTemperatureSliderIncreasingRate = 0;

		public void Awake()
		{
			_fakeCoolingLiquidTemperature = 0.5f + Random.Range(0f, 0.1f);
			_fakeOilPressure = 0.5f + Random.Range(0f, 0.1f);
			_fakeOilTempereature = 0.5f + Random.Range(0f, 0.1f);

			_waterSliderIncreasingRate = Random.Range(0.85f, 1f);
			_oilPressureSliderIncreasingRate = Random.Range(0.85f, 1f);
			_oilTemperatureSliderIncreasingRate = Random.Range(0.85f, 1f);
		}

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descIndicators = GetComponent<HDES_EH5000_Indicators>();
			base.InitializeComponent(screen, descriptor);
			ForceDisplayIndicators(false);
			_fakeCoolingLiquidTemperature = 0.5f + Random.Range(-0.1f, 0.1f);
			_fakeOilPressure = 0.5f + Random.Range(-0.1f, 0.1f);
			_fakeOilTempereature = 0.5f + Random.Range(-0.1f, 0.1f);
		}

		/// <summary>
		/// Lerp with t = deltaTime × rate closes that fraction of the remaining gap each frame. At
		/// 60 fps with rate 0.9, t ≈ 0.015, so about 60% of the gap is gone after one second. Fuel
		/// is refreshed here too, with 0 as the fallback, so it keeps easing between bus changes.
		/// </summary>
		public void Update()
		{
			if (_keyState != -1 && !_isInitialAnimation)
			{
				_descIndicators.waterTemperatureSlider.value = Mathf.Lerp(_descIndicators.waterTemperatureSlider.value, _fakeCoolingLiquidTemperature, Time.deltaTime * _waterSliderIncreasingRate);
				_descIndicators.oilPressureSlider.value = Mathf.Lerp(_descIndicators.oilPressureSlider.value, _fakeOilPressure, Time.deltaTime * _oilPressureSliderIncreasingRate);
				_descIndicators.oilTemperatureSlider.value = Mathf.Lerp(_descIndicators.oilTemperatureSlider.value, _fakeOilTempereature, Time.deltaTime * _oilTemperatureSliderIncreasingRate);

				UpdateFuelSlider(new DataBusObject(DataBusKey.FillRate, GetValue<float>(DataBusKey.FillRate, 0f)));
			}
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.FillRate, UpdateFuelSlider);
			databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, UpdateFuelSlider);
			databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
		}


		/// <summary>
		/// Empty override: calls to DisplayIndications change nothing on this panel.
		/// </summary>
		protected override void DisplayIndications(bool state)
		{
		}

		protected override void ForceDisplayIndicators(bool state)
		{
			EnableSliderComponents(_descIndicators.waterTempBar, _descIndicators.waterTemperatureSlider, state);
			EnableSliderComponents(_descIndicators.oilPressureBar, _descIndicators.oilPressureSlider, state);
			EnableSliderComponents(_descIndicators.oilTemperatureBar, _descIndicators.oilTemperatureSlider, state);
			EnableSliderComponents(_descIndicators.fuelLevelBar, _descIndicators.fuelLevelSlider, state);
		}

		/// <summary>
		/// Toggles every bar segment image, then the slider's own image.
		/// </summary>
		private void EnableSliderComponents(Image[] components, SetableSlider slider, bool state)
		{
			for (int i = 0; i < components.Length; i++)
			{
				SetActive(components[i], state);
			}

			SetActive(slider.image, state);
		}

		protected void UpdateFuelSlider(DataBusObject dataBusObject)
		{
			if (_keyState != -1 && !_isInitialAnimation)
			{
				float value = (float)dataBusObject.Value;
				_descIndicators.fuelLevelSlider.value = Mathf.Lerp(_descIndicators.fuelLevelSlider.value, value, Time.deltaTime);
			}
		}

		/// <summary>
		/// Not gated by the key state, so targets can change with the key off; the sliders follow
		/// once easing resumes.
		/// </summary>
		private void OnVehicleBreakdown(DataBusObject dataBusObject)
		{
			if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
			{
				bool state = ((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).IsBrokenDown;

				if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighCoolingLiquidTemperature)
				{
					if (state) _fakeCoolingLiquidTemperature = 1f;
					if (!state) _fakeCoolingLiquidTemperature = 0.5f + Random.Range(0f, 0.1f);
				}

				if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.MissingCoolingLiquidTemperatureFeedback)
				{
					if (state)
					{
						_fakeCoolingLiquidTemperature = 0f;
					}
					if (!state)
					{
						_fakeCoolingLiquidTemperature = 0.5f + Random.Range(0f, 0.1f);
					}
				}

				if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.LowMotorOilPreassure)
				{
					if (state)
					{
						_fakeOilPressure = 0f;
					}
					if (!state)
					{
						_fakeOilPressure =  0.5f + Random.Range(0f, 0.1f);
					} 
						
				}

				if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighMotorOilTemperature)
				{
					if (state) _fakeOilTempereature = 1f;
					if (!state) _fakeOilTempereature = 0.5f + Random.Range(0f, 0.1f);
				}
			}
		}
	}
}
