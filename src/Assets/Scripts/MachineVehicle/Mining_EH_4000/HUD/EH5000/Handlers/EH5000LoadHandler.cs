/*
 * Shows the cargo fill percentage and the tonnes unloaded on the ground on the EH5000 panel.
 * Ignition key changes run a 2-second lamp test that shows "888" and "8.888". After it,
 * DisplayIndicators shows the current CargoFillRate and resets tonnes to "0". Returning the key to
 * -1 hides everything. Bus changes to CargoFillRate and SandUnloadedOnGround update the texts
 * directly.
 */
using System.Collections;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
	
	public class EH5000LoadHandler : TruckPanelHandler
	{
		private HDES_EH5000_Load _descLoad;

		private int _keyState = -1;
		private bool _isEngineRunning;
		private bool _isInitialAnimation;

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descLoad = GetComponent<HDES_EH5000_Load>();
			base.InitializeComponent(screen, descriptor);
		}

		protected override void InitDict()
		{
			base.InitDict();
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);

			databus.SubscribeOnChangeValue(DataBusKey.CargoFillRate, FillRateUpdateOnPanel);
			databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, SandUnlodadedUpdateOnPanel);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
			databus.UnsubscribeOnChangeValue(DataBusKey.CargoFillRate, FillRateUpdateOnPanel);
			databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, SandUnlodadedUpdateOnPanel);
		}

		protected override void SetInitialValues()
		{
			base.SetInitialValues();
			ForceDisplayIndicators(false);
		}

		/// <summary>
		/// Restores real readings after the lamp test: the fill rate from the current bus value
		/// with 0 as fallback, and tonnes back to "0".
		/// </summary>
		private void DisplayIndicators(bool state)
		{

			if (_descLoad.fillRate != null)
			{
				FillRateUpdateOnPanel(new DataBusObject(DataBusKey.CargoFillRate, GetValue<float>(DataBusKey.CargoFillRate, 0f)));
			}
			if (_descLoad.unloadedTon != null)
			{
				_descLoad.unloadedTon.text = "0";
			}
		}

		/// <summary>
		/// Besides toggling visibility, fills both texts with eights so every digit segment shows
		/// during the lamp test.
		/// </summary>
		private void ForceDisplayIndicators(bool state)
		{
			if (_descLoad.truckLoadingIcon != null)
			{
				SetActive(_descLoad.truckLoadingIcon, state);
			}
			if (_descLoad.fillRate != null)
			{
				_descLoad.fillRate.text = "888";
			}
			SetActive(_descLoad.fillRate, state);
			if (_descLoad.percentajeSymbol != null)
			{
				SetActive(_descLoad.percentajeSymbol, state);
			}
			if (_descLoad.loadIcon != null)
			{
				SetActive(_descLoad.loadIcon, state);
			}
			if (_descLoad.unloadedTon != null)
			{
				_descLoad.unloadedTon.text = "8.888";
			}
			SetActive(_descLoad.unloadedTon, state);
			if (_descLoad.tSymbol != null)
			{
				SetActive(_descLoad.tSymbol, state);
			}
		}

		private void IndicatorsAnimation(DataBusObject dataBusObject)
		{
			if (_keyState == -1)
			{
				_keyState = (int)dataBusObject.Value;

				if (_keyState != -1)
				{
					StartCoroutine("InitialAnimation", 2f);
				}
			}
			else if (_keyState != -1)
			{
				_keyState = (int)dataBusObject.Value;

				if (_keyState == -1)
				{
					ForceDisplayIndicators(false);
					StopCoroutine("InitialAnimation");
					_isInitialAnimation = false;
				}
			}
		}

		private IEnumerator InitialAnimation(float seconds)
		{
			_isInitialAnimation = true;
			ForceDisplayIndicators(true);
			yield return new UnityEngine.WaitForSeconds(seconds);
			_isInitialAnimation = false;
			DisplayIndicators(false);
		}

		private void IsEngineRunning(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool)dataBusObject.Value;
		}

		/// <summary>
		/// Converts the fraction to a whole percent, truncated: 0.756 → 75.6 → "75".
		/// </summary>
		private void FillRateUpdateOnPanel(DataBusObject dataBusObject)
		{
			_descLoad.fillRate.text = Mathf.FloorToInt((float)dataBusObject.Value * 100f).ToString();
		}

		/// <summary>
		/// Formats tonnes with a comma and one truncated decimal. For 12.3456, the integer part is
		/// "12", the separator sits at index 2, and the next digits give "12,345"; Substring(0, 2 +
		/// 2) then keeps "12,3". For 5 there is no separator, so the default zeros give "5,000",
		/// shown as "5,0". Values below 0.1 show only the integer part, so 0.05 shows "0".
		/// </summary>
		private void SandUnlodadedUpdateOnPanel(DataBusObject dataBusObject)
		{
			int nOne = Mathf.FloorToInt((float)dataBusObject.Value) != 0 ? Mathf.FloorToInt((float)dataBusObject.Value) : 0;
			string charOne = nOne.ToString();
			string floatDigits = ((float)dataBusObject.Value).ToString();
			char charTwo = ',', charThree = '0', charFour = '0', charFive = '0';
			int commaPos = 0;
			if (floatDigits.Length >= 3)
			{
				// Both separators are accepted because float.ToString follows the current culture.
				commaPos = floatDigits.IndexOfAny(new[] { ',', '.' });
				if (commaPos >= 0 && commaPos + 1 < floatDigits.Length)
				{
					charThree = floatDigits[commaPos + 1];
					if (commaPos + 2 < floatDigits.Length) charFour = floatDigits[commaPos + 2];
					if (commaPos + 3 < floatDigits.Length) charFive = floatDigits[commaPos + 3];
				}
			}

			floatDigits = charOne + charTwo + charThree + charFour + charFive;

			bool valueDigitsNumberEnoughToShow = floatDigits.Length >= 4;

			_descLoad.unloadedTon.text = (float)dataBusObject.Value >= 0.1f && valueDigitsNumberEnoughToShow ? floatDigits.Substring(0, charOne.Length + 2) : charOne;
		}

	}
}
