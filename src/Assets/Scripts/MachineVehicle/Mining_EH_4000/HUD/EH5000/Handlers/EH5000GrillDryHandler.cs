/*
 * Shows one grill-dry icon on the EH5000 panel. Presses of input action _grillDryAction toggle the
 * icon while the engine runs or the key is at 0. Ignition key changes on the bus run a 2-second
 * lamp test or hide the icon. The toggled state is kept through key off and restored after the
 * next lamp test.
 */
using TellaDor.Services;
using System.Collections;
using Zenject;

namespace TellaDor.HUD
{

	public class EH5000GrillDryHandler : TruckPanelHandler
	{
		[Inject] private IInputService _inputService;
		protected HDES_EH5000_GrillDry _descGrillDry;

		/// <summary>
		/// -1 is both the start value and the key-off state; the first other value starts the lamp
		/// test.
		/// </summary>
		private int _keyState = -1;
		private bool _isEngineRunning;
		private bool _isInitialAnimation;
		private bool _isGrillDrying;

		private const int _grillDryAction = 417;

		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descGrillDry = GetComponent<HDES_EH5000_GrillDry>();
			base.InitializeComponent(screen, descriptor);
			ForceDisplayIndicators(false);
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
			databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);

			_inputService.SubscribeButtonPressed(UpdateIconInPanel, _grillDryAction);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
			databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);

			_inputService.UnsubscribeButtonPressed(UpdateIconInPanel, _grillDryAction);
		}

		protected void DisplayIndicators(bool state)
		{
			SetActive(_descGrillDry.GrillDry, state);
		}

		protected void ForceDisplayIndicators(bool state)
		{
			SetActive(_descGrillDry.GrillDry, state);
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

		/// <summary>
		/// Lights the icon for the given seconds, then restores it to _isGrillDrying, which presses
		/// cannot change while _isInitialAnimation is true.
		/// </summary>
		private IEnumerator InitialAnimation(float seconds)
		{
			_isInitialAnimation = true;
			ForceDisplayIndicators(true);
			yield return new UnityEngine.WaitForSeconds(seconds);
			DisplayIndicators(false);
			_isInitialAnimation = false;
			SetActive(_descGrillDry.GrillDry, _isGrillDrying);
		}

		private void IsEngineRunning(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool)dataBusObject.Value;
		}

		/// <summary>
		/// The toggle is ignored during the lamp test, and when the engine is stopped with the key
		/// at any value other than 0.
		/// </summary>
		private void UpdateIconInPanel(InputEventData eventData)
		{
			if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
			{
				if (!_isInitialAnimation)
				{
					_isGrillDrying = !_isGrillDrying;
					SetActive(_descGrillDry.GrillDry, _isGrillDrying);
				}
			}
		}
	}
}
